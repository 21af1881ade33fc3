/*
 * Plays the example game end to end through Program's own commands and the engine's frame loop,
 * then checks objects, tags, positions, score and the printed screen. The constructor seeds Random
 * with 7 and calls Program.Start. Start's first frame clears every scene object and runs the
 * builder again, so each test begins from a freshly built Road scene with the same random
 * sequence. Helpers find objects by name, wait in whole seconds for a car of a given tag, and drop
 * a tool by dragging it to a car's current position. One test instead sets Input and calls
 * Engine.Frame itself to hold the mouse across frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is built by the example's own code; one class, so the tests run one at a time.
public class GameTests
{
    public GameTests()
    {
        Random.InitState(7);
        Program.Start();
    }

    static GameObject Named(string name) { return Engine.objects.First(o => o.name == name); }

    static List<GameObject> Cars() { return Engine.objects.Where(o => o.name == "Car").ToList(); }

    static (float, float) At(GameObject o) { return (o.transform.position.x, o.transform.position.y); }

    // Lets the game run until a car with this tag is on the road.
    static GameObject Car(string tag)
    {
        // This makes at most 20 waits of one second (50 frames each); if no such car has appeared
        // by then, First throws and the test fails.
        for (int i = 0; i < 20 && !Cars().Any(c => c.tag == tag); i++)
            Program.Command("wait 1");
        return Cars().First(c => c.tag == tag);
    }

    /// <summary>
    /// Single requires the car to have exactly one object parented to it, or this throws.
    /// </summary>
    static GameObject TireOf(GameObject car) { return Engine.objects.Single(o => o.transform.parent == car.transform); }

    static void Drop(string tool, GameObject on, float dx = 0)
    {
        // Interpolated in the invariant culture that Start set, so the dot decimals parse back in
        // Command.
        Program.Command($"drag {tool} {on.transform.position.x + dx} {on.transform.position.y}");
    }

    [Fact]
    public void Title_waits_for_start_then_cars_come()
    {
        Program.Command("drag wrench 5 0");
        Program.Command("wait 3.1");
        Assert.Contains("[Title]", Program.Screen());
        Assert.DoesNotContain("Wrench", Program.Screen());
        Assert.Equal((0f, -3f), At(Named("Wrench")));
        Assert.Empty(Cars());

        Program.Command("start");
        var screen = Program.Screen();
        Assert.DoesNotContain("[Title]", screen);
        Assert.Contains("Score: 0", screen);
        Assert.Contains("Wrench", screen);
        Program.Command("wait 3.1");
        Assert.Single(Cars());
    }

    [Fact]
    public void Spawner_speeds_up_every_ten_cars_and_stops_at_game_over()
    {
        Program.Command("start");
        Program.Command("wait 31");
        Assert.Equal(10, Cars().Count);
        Assert.Equal(2.2, CarSpawner.speed, 3);
        Program.Command("wait 2.8");
        var last = Cars().Last();
        var x = last.transform.position.x;
        Program.Command("wait 1");
        Assert.Equal(11, Cars().Count);
        // One second is 50 frames, so at 2.2 units per second the last car moves 2.2, checked to
        // one decimal.
        Assert.Equal(x + 2.2, last.transform.position.x, 1);

        // No car is ready for a spare at spawn.
        Drop("SpareTire", last);
        Assert.True(UI.gameOver);
        // An unchanged count over 2.9 seconds is what shows that spawning stopped after game over.
        Program.Command("wait 2.9");
        Assert.Equal(11, Cars().Count);
    }

    [Fact]
    public void Each_car_gets_a_fault_at_spawn()
    {
        Program.Command("start");
        Assert.True(Car("Fire").GetComponent<Animator>().enabled);
        Assert.Contains("smoke", Program.Screen());
        var flat = Car("Tire");
        var sprite = flat.GetComponent<SpriteRenderer>().sprite.name;
        Assert.StartsWith("noTire", sprite);
        Assert.Equal(sprite.Replace("noTire", "flatTire"), TireOf(flat).name);
        Program.Command("wait 20");
        Assert.All(Cars(), c => Assert.Contains(c.tag, new[] { "Fire", "Tire" }));
    }

    [Fact]
    public void Cars_drive_at_the_spawner_speed_with_their_flat_tire()
    {
        Program.Command("start");
        var car = Car("Tire");
        var x = car.transform.position.x;
        Program.Command("wait 1");
        // Before any speed-up the car moves 2 units in 50 frames. Its tire, parented with no
        // offset, reads the same position.
        Assert.Equal(x + 2, car.transform.position.x, 1);
        Assert.Equal(At(car), At(TireOf(car)));
    }

    [Fact]
    public void Extinguisher_puts_out_a_fire()
    {
        Program.Command("start");
        var car = Car("Fire");
        Drop("Extinguisher", car);
        Assert.Equal(100, UI.score);
        Assert.Equal("Fixed", car.tag);
        Assert.False(car.GetComponent<Animator>().enabled);
        Assert.Equal("fixedCar", car.GetComponent<SpriteRenderer>().sprite.name);
        // Sorting both sides compares the set of slot positions with the set of tool positions, so
        // the tools may land in any order but each slot must hold one.
        Assert.Equal(Program.Slots.Select(s => (s.x, s.y)).OrderBy(p => p), new[] { "Extinguisher", "Wrench", "SpareTire" }.Select(n => At(Named(n))).OrderBy(p => p));

        var popup = Named("score100");
        var y = popup.transform.position.y;
        Program.Command("wait 1");
        // The popup must rise within one second and be gone 1.6 seconds after the drop.
        Assert.True(popup.transform.position.y > y);
        Program.Command("wait 0.6");
        Assert.DoesNotContain(popup, Engine.objects);
    }

    [Fact]
    public void Wrench_takes_off_the_flat_and_the_spare_fixes_the_car()
    {
        Program.Command("start");
        var car = Car("Tire");
        var tire = TireOf(car);
        Drop("Wrench", car);
        Assert.Equal(100, UI.score);
        Assert.Equal("No Tire", car.tag);
        Program.Command("wait 0.5");
        Assert.True(tire.transform.position.y < -1);

        Drop("SpareTire", car);
        Assert.Equal(300, UI.score);
        Assert.Equal("Fixed", car.tag);
        Assert.Equal("fixedCar", car.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Wrench_on_the_car_body_alone_readies_it_without_points()
    {
        Program.Command("start");
        var car = Car("Tire");
        // With dx = 1.1, the wrench's 1 x 1 box overlaps the 2 x 1 car body, since 2 x 1.1 = 2.2 <
        // 2 + 1. It misses the 0.6 tire at the car's center, since 2.2 is not below 1 + 0.6, so
        // only the car is touched.
        Drop("Wrench", car, 1.1f);
        Assert.Equal(0, UI.score);
        Assert.Equal("No Tire", car.tag);
        Assert.Equal("Flat Tire", TireOf(car).tag);
    }

    [Fact]
    public void A_wrong_tool_ends_the_game_and_the_title_comes_back()
    {
        Program.Command("start");
        var car = Car("Fire");
        Drop("Extinguisher", car);
        // A fixed car is no fire.
        Drop("Extinguisher", car);
        Assert.Contains("Now the A19 is jammed.", Program.Screen());
        Program.Command("wait 3.1");
        Assert.Contains("[Title]", Program.Screen());
        Assert.Equal(0, UI.score);
        Assert.False(UI.gameOver);
    }

    [Fact]
    public void A_held_tool_follows_the_mouse_and_returns_on_release()
    {
        Program.Command("start");
        var wrench = Named("Wrench");
        // The press is a quarter unit off the wrench's center at (0, -3) but still inside its 1 x
        // 1 box. After the move to (5.25, 2.25) the wrench sits at (5, 2), so the grab offset is
        // kept.
        Input.mousePosition = new Vector3(0.25f, -2.75f, 0);
        Input.mouseHeld = true;
        Engine.Frame();
        Input.mousePosition = new Vector3(5.25f, 2.25f, 0);
        Engine.Frame();
        Assert.Equal((5f, 2f), At(wrench));
        Input.mouseHeld = false;
        Engine.Frame();
        Assert.Equal((0f, -3f), At(wrench));
    }

    [Fact]
    public void Quit_ends_the_game()
    {
        Program.Command("quit");
        Assert.False(Application.isPlaying);
    }
}
