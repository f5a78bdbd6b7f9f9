/*
 * Checks the scene through its status line. xUnit builds a new instance, and so a new Scene, for
 * each test. Run plays one frame per command and returns the status after the last, and each test
 * matches parts of that status. Freeze puts the character in the Frozen condition directly, with
 * no frame.
 */
using MoreMountains.TopDownEngine;
using UnityEngine;
using Xunit;

// One class: the scenes share the stand-in's static FindWithTag, so they must not run side by side.
public class SceneTests
{
    readonly Scene _scene = new();

    string Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            _scene.Frame(line);
        }
        return _scene.Status();
    }

    void Freeze() => _scene.Player.GetComponent<Character>().ConditionState.ChangeState(CharacterStates.CharacterConditions.Frozen);

    [Fact]
    public void UkulelePlaysWhileHeldAndStopsOnRelease()
    {
        Assert.Contains("state=PlayingUkulele speed=6 jump=True forbidden=True song=True Surfing=False PlayUkulele=True", Run("ukulele-down"));
        // Stopping the song by hand and then running an idle frame shows that holding the button
        // does not start it again.
        _scene.Song.Stop();
        Assert.Contains("song=False", Run(""));
        // Restarting it by hand shows that the release itself stops it.
        _scene.Song.Play();
        Assert.Contains("state=Idle speed=6 jump=True forbidden=False song=False Surfing=False PlayUkulele=False", Run("ukulele-up"));
    }

    [Fact]
    public void UkulelePressIgnoredWhenConditionIsNotNormal()
    {
        Freeze();
        Assert.Contains("state=Idle speed=6 jump=True forbidden=False song=False", Run("ukulele-down"));
    }

    [Fact]
    public void WaterZoneSurfsUntilLeft()
    {
        var feedbacks = _scene.Player.GetComponent<CharacterSurf>().AbilityStartFeedbacks;
        Assert.Contains("state=Surfing speed=16 jump=False forbidden=False song=False Surfing=True", Run("water-in"));
        Assert.True(feedbacks.IsPlaying);
        Assert.Contains("state=Walking speed=6 jump=True forbidden=False song=False Surfing=False", Run("water-out"));
        Assert.False(feedbacks.IsPlaying);
    }

    [Fact]
    public void LeavingTheGroundWhileSurfingIdlesAndKeepsSpeedUntilTheZoneIsLeft()
    {
        Assert.Contains("state=Idle speed=16 jump=False", Run("water-in", "airborne"));
        Assert.Contains("state=Walking speed=6 jump=True", Run("water-out"));
    }

    [Fact]
    public void SurfRefusedWhenConditionIsNotNormalAndLeavingThatZoneChangesNothing()
    {
        Freeze();
        // A speed set by hand is kept through entering and leaving the water while frozen.
        _scene.Player.GetComponent<CharacterMovement>().MovementSpeed = 9;
        Assert.Contains("state=Idle speed=9 jump=False", Run("water-in"));
        Assert.Contains("state=Idle speed=9 jump=True", Run("water-out"));
    }

    [Fact]
    public void TouchingThePigletCarriesIt()
    {
        Run("piglet");
        Assert.True(_scene.Piglet.GetComponent<PigletMovement>().attachToPlayer);
        Assert.Same(_scene.Player.transform, _scene.Piglet.transform.parent);
    }

    [Fact]
    public void ThrownPigletFliesAlongThePlayersForwardThenStops()
    {
        Run("piglet");
        _scene.Player.transform.forward = new Vector3(1, 0, 0);
        // ThrowSpeed 8 times deltaTime 0.125 moves the piglet 1 unit on the throw frame.
        // ThrowDuration 0.5 allows four moving frames in all, so only three of the next five
        // frames move it, and it ends at 4.
        Assert.EndsWith("piglet=free position=(1.00, 0.00, 0.00)", Run("throw"));
        Assert.False(_scene.Piglet.GetComponent<PigletMovement>().attachToPlayer);
        Assert.EndsWith("position=(4.00, 0.00, 0.00)", Run("", "", "", "", ""));
    }

    [Fact]
    public void ThrowWithNoPigletCarriedChangesNothing()
    {
        Assert.Equal(_scene.Status(), Run("throw", ""));
        Run("water-in");
        // Grounded is set directly, so the throw frame is the first to run with the player both
        // surfing and airborne.
        _scene.Player.GetComponent<TopDownController>().Grounded = false;
        Assert.Contains("state=Idle speed=16", Run("throw"));
    }

    [Fact]
    public void CollectingCountsUp()
    {
        Assert.Contains("counter=1 ", Run("coin"));
        Assert.Contains("counter=2 ", Run("coin"));
    }

    [Fact]
    public void CounterTextThatIsNotANumberStaysAndNullCountsAsZero()
    {
        _scene.Counter.text = "many";
        Assert.Contains("counter=many ", Run("coin"));
        _scene.Counter.text = null;
        Assert.Contains("counter=1 ", Run("coin"));
    }
}
