/*
 * Drives the whole game through Program: Start loads the Game scene and returns its screen as
 * text, and each Run command (click, move, down, up, drag, press, wait) returns the screen after
 * it. Each screen line begins with an object's name and its position in parentheses, and Line and
 * Cards search for that prefix. Every test calls Program.Start first. The assertions then compare
 * exact sprites, bar fills, sounds and text box contents after each step.
 */
using System.Linq;
using Xunit;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the player does, played on the Game scene through the console's own commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Returns the first line for the named object, or null when it isn't on screen; the " (" after
    /// the name keeps a name from also matching a longer name that begins with it.
    /// </summary>
    static string Line(string screen, string name) => screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + " ("));

    static string[] Cards(string screen) => screen.Split('\n').Where(l => l.StartsWith("Picture (")).ToArray();

    /// <summary>
    /// Counts the cards on every page by pressing ScrollRight until that arrow disappears, adding
    /// each page's cards, so it leaves the hand on its last page rather than the first.
    /// </summary>
    static int HandCount(string screen)
    {
        int count = Cards(screen).Length;
        while (Line(screen, "ScrollRight") != null)
        {
            screen = Program.Run("press ScrollRight");
            count += Cards(screen).Length;
        }
        return count;
    }

    [Fact]
    public void StartShowsTheFirstMorning()
    {
        var screen = Program.Start();

        Assert.StartsWith("== Game ==", screen);
        Assert.EndsWith("\"Day 1\"", Line(screen, "DayCounter"));
        Assert.EndsWith("sprite ShortHand turned 240", Line(screen, "ShortHand"));
        Assert.EndsWith("sprite LongHand", Line(screen, "LongHand"));
        Assert.EndsWith("fill 0.8", Line(screen, "WarmthBar"));
        Assert.EndsWith("fill 0.8", Line(screen, "ShelterBar"));
        Assert.Contains("\"You are being rescued in 7 days.", Line(screen, "TextBox"));
        Assert.Equal(new[] { "Picture (-3, -3.5): sprite Firewood", "Picture (-2, -3.5): sprite Berries", "Picture (-1, -3.5): sprite Plank" }, Cards(screen));
        Assert.Null(Line(screen, "ScrollLeft"));
        // An unknown command puts an error line ahead of the screen instead of failing the run.
        Assert.StartsWith("unknown command: fly\n== Game ==", Program.Run("fly"));

        // A second text box in the scene gives way to the first.
        UnityEngine.Engine.scenes["Game"] += () => new UnityEngine.GameObject("Spare").AddComponent<TextBox>();
        UnityEngine.Engine.LoadScene("Game");
        Assert.Contains("\"You are being rescued in 7 days.", Line(Program.Run("wait 0.1"), "TextBox"));
    }

    [Fact]
    public void ScavengeDealsCardsAndTakesTime()
    {
        Program.Start();
        var screen = Program.Run("click 5 -1");

        Assert.EndsWith("sprite ShortHand turned 270", Line(screen, "ShortHand"));
        Assert.EndsWith("fill 0.588", Line(screen, "WarmthBar"));
        Assert.EndsWith("fill 0.797", Line(screen, "FoodBar"));
        Assert.EndsWith("fill 0.75", Line(screen, "EnergyBar"));
        Assert.Contains("\"You scavenged in the cold. / You are being rescued", Line(screen, "TextBox"));
        Assert.EndsWith("sound Rustle", Line(screen, "New Game Object"));
        // Start deals three cards, so one scavenge must add one to three.
        Assert.InRange(HandCount(screen) - 3, 1, 3);
        // The sound plays on an unnamed object, and that object is gone one second later.
        Assert.Null(Line(Program.Run("wait 1"), "New Game Object"));
    }

    [Fact]
    public void DraggedCardShowsItsActionAndAppliesItOnDrop()
    {
        Program.Start();
        Program.Run("move -2 -3.5");
        Program.Run("down");
        // Held over -3 1, the Berries card names the Burn action and its time, and releasing it
        // there applies that action.
        var screen = Program.Run("move -3 1");
        Assert.EndsWith("\"Burn  Berries / 5 minutes\"", Line(screen, "Time"));

        screen = Program.Run("up");
        Assert.EndsWith("fill 0.819", Line(screen, "WarmthBar"));
        Assert.Contains("\"The berries sizzle. / ", Line(screen, "TextBox"));
        Assert.EndsWith("sound Crackle", Line(screen, "New Game Object"));
        // The burned card leaves the hand, and Plank moves from -1 to -2 to close the gap.
        Assert.Equal(new[] { "Picture (-3, -3.5): sprite Firewood", "Picture (-2, -3.5): sprite Plank" }, Cards(screen));

        // Firewood dropped at 5 3 names no action, so it goes back to its slot and no bar changes.
        screen = Program.Run("drag -3 -3.5 5 3");
        Assert.Equal("Picture (-3, -3.5): sprite Firewood", Cards(screen)[0]);
        Assert.EndsWith("fill 0.819", Line(screen, "WarmthBar"));
        Assert.Null(Line(screen, "Time"));
    }

    [Fact]
    public void ScrollArrowsTurnTheHandsPages()
    {
        Program.Start();
        Program.Run("click 5 -1");
        var screen = Program.Run("click 5 -1");
        // Two scavenges add at least two cards to the starting three, so the first page is full at
        // four and a second page exists.
        Assert.Equal(4, Cards(screen).Length);
        Assert.StartsWith("no button ScrollLeft is shown", Program.Run("press ScrollLeft"));

        screen = Program.Run("press ScrollRight");
        Assert.StartsWith("Picture (-3, -3.5)", Cards(screen)[0]);
        Assert.InRange(Cards(screen).Length, 1, 4);
        Assert.NotNull(Line(screen, "ScrollLeft"));

        screen = Program.Run("press ScrollLeft");
        Assert.Equal(4, Cards(screen).Length);
        Assert.Null(Line(screen, "ScrollLeft"));
    }

    [Fact]
    public void SleepAppliesItsChangeAndTime()
    {
        Program.Start();
        var screen = Program.Run("click 5 -3");

        Assert.EndsWith("fill 1", Line(screen, "EnergyBar"));
        Assert.EndsWith("fill 0.806", Line(screen, "WarmthBar"));
        Assert.EndsWith("fill 0.764", Line(screen, "FoodBar"));
        Assert.Contains("\"You slept for twelve hours. / ", Line(screen, "TextBox"));
        Assert.EndsWith("sound Snore", Line(screen, "New Game Object"));
    }

    [Fact]
    public void DaysPassUntilRescue()
    {
        Program.Start();
        Program.Run("click 5 -3");
        // Two sleeps reach Day 2, and eleven more make thirteen, which end on Day 7; the
        // fourteenth sleep leads to WinScene.
        var screen = Program.Run("click 5 -3");
        Assert.EndsWith("\"Day 2\"", Line(screen, "DayCounter"));

        for (int i = 0; i < 11; i++)
            screen = Program.Run("click 5 -3");
        Assert.EndsWith("\"Day 7\"", Line(screen, "DayCounter"));
        Assert.StartsWith("== WinScene ==", Program.Run("click 5 -3"));
    }

    [Fact]
    public void StatAtZeroKillsAndRetryStartsAFreshGame()
    {
        Program.Start();
        var screen = "";
        // The first scavenge takes warmth from 0.8 to 0.588, and the test expects the death scene
        // by the fourth, with a reason that names cold and scavenging.
        for (int i = 0; i < 4; i++)
            screen = Program.Run("click 5 -1");
        Assert.StartsWith("== DeathScene ==", screen);
        Assert.EndsWith("\"You froze to death while scavenging\"", Line(screen, "DeathReason"));

        // Retry brings back the starting warmth and day, and the next scavenge gives the same
        // result as in a new game.
        screen = Program.Run("press Retry");
        Assert.EndsWith("fill 0.8", Line(screen, "WarmthBar"));
        Assert.EndsWith("\"Day 1\"", Line(screen, "DayCounter"));
        screen = Program.Run("click 5 -1");
        Assert.EndsWith("fill 0.588", Line(screen, "WarmthBar"));
        Assert.Contains("\"You scavenged in the cold. / You are being rescued", Line(screen, "TextBox"));
    }

    [Fact]
    public void HoverTextFollowsTheMouseAndTeddyPlays()
    {
        Program.Start();
        // Hovering near the food bar shows its label at the fixed point -6 1, and moving away
        // removes it.
        Assert.Equal("FoodInfo (-6, 1): \"Food\"", Line(Program.Run("move -7 0.5"), "FoodInfo"));
        Assert.Null(Line(Program.Run("move 0 3"), "FoodInfo"));

        var screen = Program.Run("click 7 -2");
        Assert.EndsWith("plays Wave", Line(screen, "Teddy"));
        Assert.EndsWith("plays Flicker", Line(screen, "Light"));
    }

    [Fact]
    public void HoveredCardRaisesItsPictureUntilLeftOrGrabbed()
    {
        Program.Start();
        // Index 1 is Berries: hovering lifts its picture to 0 -1.5 at size 1.5, and moving off
        // puts it back.
        Assert.Equal("Picture (0, -1.5): sprite Berries size 1.5", Cards(Program.Run("move -2 -3.5"))[1]);
        Assert.Equal("Picture (-2, -3.5): sprite Berries", Cards(Program.Run("move 4 -2"))[1]);

        Program.Run("move -2 -3.5");
        // Pressing down on a hovered card also lowers its picture, and at 0 1 the same card offers
        // Eat for 15 minutes instead of Burn.
        Assert.Equal("Picture (-2, -3.5): sprite Berries", Cards(Program.Run("down"))[1]);
        var screen = Program.Run("move 0 1");
        Assert.EndsWith("\"Eat  Berries / 15 minutes\"", Line(screen, "Time"));
        Assert.EndsWith("fill 0.999", Line(Program.Run("up"), "FoodBar"));
    }
}
