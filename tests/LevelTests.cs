/*
 * Plays the level scenes through the stub engine. Each test builds a level with Play from
 * SceneTest, steps frames, feeds touches and sends trigger messages by hand, then checks panels,
 * camera priorities, physics values and saved progress. Hit stands in for a collision by placing a
 * rocket and sending it OnTriggerEnter2D. Hold keeps one finger at an offset from the joystick
 * base for a number of frames, and View gathers the camera-switch state into one tuple. Game time
 * passes only through EngineHost.Frame and Frames, so delays are counted in frames scaled by
 * Time.timeScale.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>The host's part of a hit: the rocket is where the trigger finds it.</summary>
    static void Hit(Stage level, int rocket, Vector3 at)
    {
        level.Rockets[rocket].transform.position = at;
        level.Rockets[rocket].SendMessage("OnTriggerEnter2D", null);
    }

    static void Hold(Stage level, Vector2 offset, int frames)
    {
        // The touch lies at the base (200, 200) plus offset; (50, 0), for example, gives (250,
        // 200). It stays in Input.touches until replaced, so the finger is held through every
        // frame.
        EngineHost.Touch(new Touch { fingerId = 0, position = (Vector2)level.StickBase.position + offset });
        Frames(frames);
    }

    /// <summary>
    /// (RocketView, 2, true, false) is the rocket view and (FreeView, 0, false, true) is free look.
    /// </summary>
    static (Sprite, int, bool, bool) View(Stage level) => (level.Switch.GetComponent<Image>().sprite, level.RocketCam.Priority,
        level.Stick.gameObject.activeSelf, level.PanelSwipe.activeSelf);

    [Fact]
    public void Level_gives_each_rocket_its_units_and_breaking_the_last_zombie_wins_and_saves()
    {
        var level = Play(2);
        Assert.Equal("2", level.Units[0].text);
        Assert.Equal(1, level.Controler.ZombieAlive);
        level.Ui.ActivateRocket(0);
        // One unit right of the only zombie lies inside the blast radius of 3 that Stage gives
        // each rocket.
        Hit(level, 0, level.Zombies[0].transform.position + new Vector3(1, 0));
        Assert.True(level.WinPanel.activeSelf);
        // Progress rises to level 2 both in memory and in the save file under the folder given to
        // Scenes.Start.
        Assert.Equal(2, LiveData.instance.current_level);
        Assert.Equal(2, SaveSys.Load().current_level);
    }

    [Fact]
    public void Only_the_last_zombie_wins_and_a_loss_shows_a_second_of_game_time_after_the_last_rocket()
    {
        var level = Play(3);
        Assert.Equal(("1", "1", 2), (level.Units[0].text, level.Units[1].text, level.Controler.ZombieAlive));
        level.Ui.ActivateRocket(0);
        Hit(level, 0, level.Zombies[0].transform.position + new Vector3(1, 0));
        Assert.False(level.WinPanel.activeSelf);
        level.Ui.ActivateRocket(1);
        // (0, -20) is about 28.6 from either zombie at (±6, 8), so this rocket misses and the last
        // rocket is spent with one zombie standing.
        Hit(level, 1, new Vector3(0, -20));

        // Pausing sets Time.timeScale to 0, so these 100 frames add no game time and the loss
        // panel stays hidden.
        level.Ui.panel();
        Frames(100);
        Assert.False(level.LoosePanel.activeSelf);
        level.Ui.continuetogame();
        // After resuming, 45 frames fall short of the wait before the loss panel, and 10 more pass
        // it.
        Frames(45);
        Assert.False(level.LoosePanel.activeSelf);
        Frames(10);
        Assert.True(level.LoosePanel.activeSelf);
        Assert.False(level.WinPanel.activeSelf);
    }

    [Fact]
    public void Zombie_counts_itself_at_its_first_frame_end_and_breaks_into_parts_pushed_from_the_blast()
    {
        // The level is built by LoadScene with no frame run yet, so the zombie has not counted
        // itself and ZombieAlive is still 0.
        SceneManager.LoadScene("MainMenu");
        SceneManager.LoadScene(2);
        var level = Scenes.Level;
        var zombie = level.Zombies[0];
        Assert.Equal(0, level.Controler.ZombieAlive);
        EngineHost.Frame(0.02f);
        Assert.Equal(1, level.Controler.ZombieAlive);

        // The turn of 30 shows that the parts take the zombie's rotation as well as its position.
        zombie.transform.rotation = new Quaternion(30);
        zombie.enableparts(60, new Vector3(6, 5));
        // Child 1 is Parts and child 0 is Body, in the order AddZombie makes them.
        var parts = zombie.transform.GetChild(1);
        Assert.Equal(0, level.Controler.ZombieAlive);
        Assert.True(parts.gameObject.activeSelf);
        Assert.False(zombie.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal((zombie.transform.position, zombie.transform.rotation), (parts.position, parts.rotation));
        // The head is 4 above the blast: 60 / 4 upward; the legs 2 above it: 60 / 2.
        Assert.Equal(new Vector2(0, 15), parts.GetChild(0).GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new Vector2(0, 30), parts.GetChild(1).GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void Rocket_hit_explodes_once_and_reactivation_puts_it_back_armed()
    {
        var level = Play(2);
        level.Ui.ActivateRocket(0);
        var rocket = level.Rockets[0];
        var zombie = level.Zombies[0];
        // The crate sits 2 left of the blast at (7, 8) on the same row, so its push is purely
        // along -x. The zombie at (6, 8) is 1 away and breaks.
        var crate = Scenes.Make("Crate", x: 5, y: 8);
        crate.AddComponent<Collider2D>();
        var crateBody = crate.AddComponent<Rigidbody2D>();
        var at = new Vector3(7, 8);
        Hit(level, 0, at);

        Assert.Equal("1", level.Units[0].text);
        Assert.False(level.ShopButton.activeSelf);
        Assert.True(level.PanelSwipe.activeSelf);
        Assert.True(level.Audio.Explosion1.isPlaying);
        // The thrust sound's pitch drops to 0 once the rocket has exploded.
        Assert.Equal(0, level.Audio.RocketTrust.pitch);
        Assert.True(zombie.transform.GetChild(1).gameObject.activeSelf);
        // Force 20 x radius 3 = 60, times 0.7 to 1, over distance 2, away from the blast.
        Assert.InRange(crateBody.velocity.x, -30f, -21f);
        Assert.Equal(0, crateBody.velocity.y);
        // The shared smoke moves to the blast point and gets explosionSmoke, 30 particles.
        Assert.Equal((at, 30), (level.Smoke.transform.position, level.Smoke.particleCount));
        Assert.False(rocket.activeSelf);
        Assert.False(level.Switch.Rocket);

        // A second trigger on the spent rocket changes neither the units nor the smoke.
        rocket.SendMessage("OnTriggerEnter2D", null);
        Assert.Equal(("1", 30), (level.Units[0].text, level.Smoke.particleCount));

        // The rocket is turned first so the reset can be seen to clear the rotation as well as the
        // position and the exploded flag.
        rocket.transform.Rotate(0, 0, 40);
        level.Ui.ActivateRocket(0);
        Assert.Equal((Vector3.zero, Quaternion.identity), (rocket.transform.position, rocket.transform.rotation));
        Assert.False(rocket.GetComponent<RocketExplosion>().exploded);
    }

    [Fact]
    public void Rocket_turns_toward_the_stick_in_steps_thrusts_along_its_nose_and_keeps_to_its_speed_limit()
    {
        var level = Play(2);
        level.Ui.ActivateRocket(0);
        // The shop is opened so the test can check that steering closes it.
        level.Ui.shop();
        var rocket = level.Rockets[0].transform;
        var body = level.Rockets[0].GetComponent<Rigidbody2D>();
        // The stick points straight right, 90 degrees clockwise of the nose. Of these five frames
        // only one steers: one 5-degree step and 0.4 of speed.
        Hold(level, new Vector2(50, 0), 5);
        Assert.Equal(-5, rocket.rotation.zAngle);
        Assert.Equal(0.4f, body.velocity.magnitude, 4);
        // 17 more steps make 18, and 18 × 5 = 90 degrees, where the nose points right and turning
        // stops.
        Hold(level, new Vector2(50, 0), 17);
        Assert.Equal(-90, rocket.rotation.zAngle);
        EngineHost.Frame(0.02f);
        // The thrust pitch follows speed divided by the speed limit of 10.
        Assert.Equal(body.velocity.magnitude / 10, level.Audio.RocketTrust.pitch, 4);

        // Long thrust is capped at speedlimit 10. With the rotation at -90 the stub's up is (1,
        // 0), so nearly all the speed is along +x.
        Hold(level, new Vector2(50, 0), 100);
        Assert.Equal(-90, rocket.rotation.zAngle);
        Assert.Equal(10, body.velocity.magnitude, 3);
        Assert.Equal(10, body.velocity.x, 1);
        Assert.Equal("ShopClose", level.ShopPanel.GetComponent<Animator>().playing);
        Assert.False(level.ShopPanel.activeSelf);
    }

    [Fact]
    public void Rocket_nose_does_not_turn_for_less_than_one_step()
    {
        var level = Play(2);
        level.Ui.ActivateRocket(0);
        // 3 degrees right of the nose, under the 5-degree step.
        Hold(level, new Vector2(2.6168f, 49.9315f), 20);
        Assert.Equal(Quaternion.identity, level.Rockets[0].transform.rotation);
        // The nose did not turn, so thrust still runs along up, +y.
        Assert.True(level.Rockets[0].GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void Joystick_takes_a_finger_on_its_fourth_frame_within_sensarea_and_frees_it_on_lift()
    {
        var level = Play(2);
        var stick = level.Stick;
        // Outside sensarea on its fourth frame, the finger is not taken even once it moves in.
        Hold(level, new Vector2(0, 150), 4);
        Hold(level, new Vector2(0, 50), 2);
        Assert.Equal(Vector2.zero, stick.direction);

        // Touch with no arguments empties Input.touches, which lifts the finger and restarts the
        // frame count.
        EngineHost.Touch();
        EngineHost.Frame(0.02f);
        // Three held frames still give no direction; the fourth takes the finger, and the knob
        // goes to base plus (0, 50), which is (200, 250).
        Hold(level, new Vector2(0, 50), 3);
        Assert.Equal(Vector2.zero, stick.direction);
        Hold(level, new Vector2(0, 50), 1);
        Assert.Equal(new Vector2(0, 1), stick.direction);
        Assert.Equal(new Vector3(200, 250), stick.transform.position);
        // The offset of 300 exceeds sensarea 100. The direction is normalized to (-1, 0) and the
        // knob is held 100 from the base, at (100, 200).
        Hold(level, new Vector2(-300, 0), 1);
        Assert.Equal((new Vector2(-1, 0), new Vector3(100, 200)), (stick.direction, stick.transform.position));

        EngineHost.Touch();
        EngineHost.Frame(0.02f);
        Assert.Equal(Vector2.zero, stick.direction);
        Hold(level, new Vector2(0, 50), 1);
        Assert.Equal(Vector2.zero, stick.direction);
        Hold(level, new Vector2(0, 50), 3);
        Assert.Equal(new Vector2(0, 1), stick.direction);
        // Deactivating the joystick resets its direction to zero.
        stick.gameObject.SetActive(false);
        Assert.Equal(Vector2.zero, stick.direction);
    }

    [Fact]
    public void Picking_a_rocket_needs_units_and_brings_the_view_back_to_it()
    {
        var level = Play(3);
        level.Ui.ActivateRocket(0);
        // Switching to free look first shows that picking rocket 1 restores the rocket view.
        level.Switch.switchcam();
        level.Ui.ActivateRocket(1);
        Assert.Equal((false, true), (level.Rockets[0].activeSelf, level.Rockets[1].activeSelf));
        Assert.Same(level.Rockets[1].transform, level.RocketCam.Follow);
        Assert.Same(level.Rockets[1], level.Switch.Rocket);
        Assert.Equal((level.RocketView, 2, true, false), View(level));

        // Rocket 1 spends its only unit. Picking it again neither shows it nor hands it to the
        // switch.
        Hit(level, 1, new Vector3(0, -20));
        level.Ui.ActivateRocket(1);
        Assert.False(level.Rockets[1].activeSelf);
        Assert.False(level.Switch.Rocket);
    }

    [Fact]
    public void Shop_closes_only_while_open_half_a_second_after_its_animation()
    {
        var level = Play(2);
        var animator = level.ShopPanel.GetComponent<Animator>();
        // With the shop not open, ShopE plays no animation even after 50 frames.
        level.Ui.ShopE();
        Frames(50);
        Assert.Null(animator.playing);

        level.Ui.shop();
        Assert.Equal((true, false), (level.ShopPanel.activeSelf, level.ShopButton.activeSelf));
        // Pause on and main off before closing show that the close restores main and hides pause.
        level.PausePanel.SetActive(true);
        level.MainPanel.SetActive(false);
        level.Ui.ShopE();
        Assert.Equal("ShopClose", animator.playing);
        // Twenty frames after ShopClose starts the shop is still shown; ten more hide it.
        Frames(20);
        Assert.True(level.ShopPanel.activeSelf);
        Frames(10);
        Assert.Equal((false, true, true, false), (level.ShopPanel.activeSelf, level.ShopButton.activeSelf,
            level.MainPanel.activeSelf, level.PausePanel.activeSelf));
    }

    [Fact]
    public void Pause_resume_restart_next_and_exit_set_the_panels_time_and_scene()
    {
        var level = Play(2);
        level.Ui.shop();
        level.Ui.panel();
        // Pausing zeroes Time.timeScale, shows the pause panel, and hides the main and shop
        // panels.
        Assert.Equal((0f, true, false, false), (Time.timeScale, level.PausePanel.activeSelf, level.MainPanel.activeSelf, level.ShopPanel.activeSelf));
        level.Ui.continuetogame();
        Assert.Equal((1f, false, true), (Time.timeScale, level.PausePanel.activeSelf, level.MainPanel.activeSelf));

        level.Ui.panel();
        level.Ui.Restart();
        Assert.Equal((2, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));
        // Restart reloads build index 2 as a fresh Stage with time running again.
        Assert.NotSame(level, Scenes.Level);
        // One frame lets the rebuilt level's scripts get Start, which the stub calls only inside
        // Frame.
        EngineHost.Frame(0.02f);
        Scenes.Level.Ui.panel();
        Scenes.Level.Ui.nextLevel();
        Assert.Equal((3, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));
        EngineHost.Frame(0.02f);
        Scenes.Level.Ui.panel();
        Scenes.Level.Ui.Exit();
        Assert.Equal(("MainMenu", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void Camera_switch_toggles_free_look_and_returns_only_to_a_live_rocket()
    {
        var level = Play(2);
        // The camera is moved so free look can be seen to start at the camera's position, (4, 5).
        level.Camera.transform.position = new Vector3(4, 5);
        level.Ui.ActivateRocket(0);
        level.Switch.switchcam();
        Assert.Equal((level.FreeView, 0, false, true), View(level));
        Assert.Equal(new Vector3(4, 5), level.FreeLook.transform.position);
        level.Switch.switchcam();
        Assert.Equal((level.RocketView, 2, true, false), View(level));

        // With the only rocket spent, neither switchcam nor switchrocket brings back the rocket
        // view.
        Hit(level, 0, new Vector3(0, -20));
        level.Switch.switchcam();
        level.Switch.switchrocket();
        Assert.Equal((level.FreeView, 0, false, true), View(level));
        // Disabling the switch also hides the swipe panel.
        level.Switch.gameObject.SetActive(false);
        Assert.False(level.PanelSwipe.activeSelf);
    }

    [Fact]
    public void Overview_takes_the_camera_then_opens_the_shop_and_gives_the_controls_back()
    {
        var level = Play(2);
        var cam = Scenes.Make("OverViewCam").AddComponent<CinemachineVirtualCamera>();
        Scenes.Make("OverView").AddComponent<OverView>().Set("Joy", level.Stick.gameObject).Set("CamSwitch", level.Switch.gameObject).Set("Cam", cam);
        // Frames of 0.1 s: 0.7 s in, the overview camera has priority 3 and both controls are
        // hidden.
        Frames(7, 0.1f);
        Assert.Equal((3, false, false), (cam.Priority, level.Stick.gameObject.activeSelf, level.Switch.gameObject.activeSelf));
        // At 4.8 s the overview camera has dropped to -1, and the shop is still closed.
        Frames(41, 0.1f);
        Assert.Equal((-1, false), (cam.Priority, level.ShopPanel.activeSelf));
        // By 7.8 s the shop is open and the joystick and camera switch are back.
        Frames(30, 0.1f);
        Assert.Equal((true, true, true), (level.ShopPanel.activeSelf, level.Stick.gameObject.activeSelf, level.Switch.gameObject.activeSelf));
    }

    [Fact]
    public void Win_panel_hides_the_shop_main_and_pause_panels()
    {
        var level = Play(2);
        // Shop and pause panels are opened first so the win panel can be seen to hide them.
        level.Ui.shop();
        level.PausePanel.SetActive(true);
        level.WinPanel.SetActive(true);
        Assert.Equal((false, false, false), (level.ShopPanel.activeSelf, level.MainPanel.activeSelf, level.PausePanel.activeSelf));
    }
}
