/*
 * Runs the components under test from standard input: each trimmed line becomes one frame of a
 * Scene, and the scene's status line is printed after it until input ends. Scene builds its
 * objects once and sends Start. Frame turns a command into a button state, a trigger message or a
 * grounded flag, then sends Update and LateUpdate to every object in a fixed order. Status reads
 * back what the abilities changed.
 */
using System;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using TMPro;

var scene = new Scene();
for (string line; (line = Console.ReadLine()) != null;)
{
    scene.Frame(line.Trim());
    Console.WriteLine(scene.Status());
}

/// <summary>
/// Does the engine's part for the components in src/: builds a small scene once, then runs one frame a typed line.
/// </summary>
public class Scene
{
    public readonly GameObject Player = new("Player"), Water = new("Water") { tag = "WaterSurf" }, Coin = new("Coin"), Piglet = new("Piglet");
    public readonly AudioSource Song;
    public readonly TextMeshProUGUI Counter;
    readonly GameObject[] _objects;

    public Scene()
    {
        // Every player component is added before Start is sent, because each ability's Start looks
        // up Character, TopDownController, CharacterMovement, InputManager and Animator on this
        // same object.
        Player.AddComponent<Collider>();
        Player.AddComponent<Animator>();
        Player.AddComponent<TopDownController>();
        Player.AddComponent<InputManager>();
        Player.AddComponent<Character>();
        Player.AddComponent<CharacterMovement>();
        Player.AddComponent<CharacterJump3D>();
        Player.AddComponent<CharacterSurf>();
        Player.AddComponent<CharacterPlayUkulele>();
        Player.AddComponent<CharacterThrow>();
        // The ukulele object is tagged UkuleleSource and owns the AudioSource kept as Song. The
        // stub's FindWithTag returns the newest object with a tag, so the latest Scene built wins.
        var ukulele = new GameObject("Ukulele") { tag = "UkuleleSource" };
        Song = ukulele.AddComponent<AudioSource>();
        Water.AddComponent<Collider>();
        var counter = new GameObject("Counter");
        Counter = counter.AddComponent<TextMeshProUGUI>();
        Counter.text = "0";
        Coin.AddComponent<Collectable>().textMeshPro = Counter;
        Piglet.AddComponent<PigletPickup>();
        Piglet.AddComponent<PigletMovement>();
        // This order is the order of every Start, Update and LateUpdate, so the player's
        // components act before the piglet's PigletMovement in the same frame. An object left out
        // of this array gets no messages.
        _objects = [Player, ukulele, Water, counter, Coin, Piglet];
        Send("Start");
    }

    /// <summary>
    /// Applies one typed line, then sends Update and LateUpdate to every object.
    /// </summary>
    public void Frame(string line)
    {
        var input = Player.GetComponent<InputManager>();
        switch (line)
        {
            // A state set here is seen during this frame's Update. InputManager's LateUpdate then
            // turns ButtonDown into ButtonPressed and ButtonUp into Off.
            case "ukulele-down": input.PlayUkuleleButton.State.ChangeState(MMInput.ButtonStates.ButtonDown); break;
            case "ukulele-up": input.PlayUkuleleButton.State.ChangeState(MMInput.ButtonStates.ButtonUp); break;
            case "throw": input.ThrowButton.State.ChangeState(MMInput.ButtonStates.ButtonDown); break;
            case "water-in": Player.SendMessage("OnTriggerEnter", Water.GetComponent<Collider>()); break;
            case "water-out": Player.SendMessage("OnTriggerExit", Water.GetComponent<Collider>()); break;
            case "airborne": Player.GetComponent<TopDownController>().Grounded = false; break;
            case "grounded": Player.GetComponent<TopDownController>().Grounded = true; break;
            case "coin": Coin.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>()); break;
            case "piglet": Piglet.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>()); break;
        }
        Send("Update");
        Send("LateUpdate");
    }

    /// <summary>
    /// One line of key=value pairs: what the jobs change.
    /// </summary>
    public string Status()
    {
        var animator = Player.GetComponent<Animator>();
        var movement = Player.GetComponent<CharacterMovement>();
        return $"state={Player.GetComponent<Character>().MovementState.CurrentState} speed={movement.MovementSpeed}"
            + $" jump={Player.GetComponent<CharacterJump3D>().AbilityPermitted} forbidden={movement.MovementForbidden} song={Song.isPlaying}"
            + $" Surfing={animator.GetBool("Surfing")} PlayUkulele={animator.GetBool("PlayUkulele")} counter={Counter.text}"
            + $" piglet={(Piglet.transform.parent == null ? "free" : "carried")} position={Piglet.transform.position}";
    }

    void Send(string message)
    {
        foreach (var gameObject in _objects)
        {
            gameObject.SendMessage(message);
        }
    }
}
