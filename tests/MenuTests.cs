/*
 * Drives the menu side of the game through scenes, frames and saves. Tests load scenes with
 * SceneManager, advance time with EngineHost.Frame, and check the active scene, the UI state or
 * the save file written into the test's own folder. The save tests fix the JSON layout and the
 * fallback defaults. The LiveData test checks that one progress object persists across scene
 * loads. The rest cover the level buttons, panel switching, credits scrolling and the level grid's
 * drag limits.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void Intro_loads_the_main_menu_on_its_last_frame()
    {
        SceneManager.LoadScene(0);
        // The sprite name decides the switch: intro59 keeps Intro for a frame, and intro60 moves
        // to MainMenu on the next frame.
        Scenes.Intro.sprite = new Sprite { name = "intro59" };
        EngineHost.Frame(0.02f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Scenes.Intro.sprite = new Sprite { name = "intro60" };
        EngineHost.Frame(0.02f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Save_writes_both_fields_as_json_and_load_reads_them_back()
    {
        SaveSys.Save(new DataClass { current_level = 4, UnlockedByCom = 7 });
        // The file name, the key names and the key order are fixed exactly, so renaming a field or
        // the file breaks this assertion and existing saves.
        Assert.Equal("{\"current_level\":4,\"UnlockedByCom\":7}", File.ReadAllText(Path.Combine(Saves, "lopilop.sud")));
        var data = SaveSys.Load();
        Assert.Equal((4, 7), (data.current_level, data.UnlockedByCom));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{ not json")]
    [InlineData("null")]
    public void A_missing_unparsable_or_null_save_gives_the_defaults(string text)
    {
        // A null row writes no file, covering a missing save. The other rows write broken JSON and
        // the JSON literal null.
        if (text != null) File.WriteAllText(Path.Combine(Saves, "lopilop.sud"), text);
        var data = SaveSys.Load();
        // The defaults are current level 1 and UnlockedByCom 30.
        Assert.Equal((1, 30), (data.current_level, data.UnlockedByCom));
    }

    [Fact]
    public void Live_progress_loads_once_outlives_scene_loads_and_saves_only_the_frontier_level()
    {
        SaveSys.Save(new DataClass { current_level = 3, UnlockedByCom = 30 });
        SceneManager.LoadScene("MainMenu");
        var live = LiveData.instance;
        Assert.Equal(3, live.current_level);
        SceneManager.LoadScene(2);
        SceneManager.LoadScene("MainMenu");
        // Reloading MainMenu keeps the first LiveData instance. The copy brought by the reloaded
        // menu is destroyed, which Unity's bool conversion reports as false.
        Assert.Same(live, LiveData.instance);
        Assert.True(live);
        Assert.False(Scenes.MainMenu.LiveData);

        // levelup only advances when its argument equals the current level, so 2 and 4 leave it at
        // 3 and the save file still holds 3.
        live.levelup(2);
        live.levelup(4);
        Assert.Equal(3, live.current_level);
        Assert.Equal(3, SaveSys.Load().current_level);
        // Finishing level 3, the frontier, raises the level to 4 and writes 4 to disk at once.
        live.levelup(3);
        Assert.Equal(4, live.current_level);
        Assert.Equal(4, SaveSys.Load().current_level);
    }

    [Fact]
    public void Level_buttons_show_their_locks_and_only_a_playable_one_loads_its_level()
    {
        SaveSys.Save(new DataClass { current_level = 2, UnlockedByCom = 30 });
        SceneManager.LoadScene("MainMenu");
        var menu = Scenes.MainMenu;
        menu.Ui.Level_Select();
        EngineHost.Frame(0.02f);
        // With current_level 2, the first two of the six buttons show the open sprite and the
        // other four show the locked one.
        Assert.Equal(new[] { menu.Open, menu.Open, menu.Locked, menu.Locked, menu.Locked, menu.Locked },
            menu.Buttons.Select(b => b.GetComponent<Image>().sprite));
        Assert.DoesNotContain(menu.Buttons, b => b.transform.GetChild(0).gameObject.activeSelf);
        // Button 2 is locked, so pressing it leaves the menu, build index 1, active.
        menu.Buttons[2].On_press();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // Lowering UnlockedByCom to 1 shows button 1's first child after a frame, and that button
        // then no longer loads. Button 0 still loads build index 2.
        LiveData.instance.UnlockedByCom = 1;
        EngineHost.Frame(0.02f);
        Assert.True(menu.Buttons[1].transform.GetChild(0).gameObject.activeSelf);
        menu.Buttons[1].On_press();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        menu.Buttons[0].On_press();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Coming_soon_buttons_hide_the_first_unlocked()
    {
        var buttons = new[] { Scenes.Make("Soon1"), Scenes.Make("Soon2"), Scenes.Make("Soon3") };
        // Set assigns the component's fields by name before the first frame runs.
        Scenes.Make("LevelCom").AddComponent<LevelCom>().Set("Unlocked", 2).Set("ComButtons", buttons);
        EngineHost.Frame(0.02f);
        // Unlocked 2 hides the first two coming-soon buttons and leaves the third one shown.
        Assert.Equal(new[] { false, false, true }, buttons.Select(b => b.activeSelf));
    }

    [Fact]
    public void Main_menu_buttons_switch_the_panels_and_exit_saves_the_progress()
    {
        SceneManager.LoadScene("MainMenu");
        var menu = Scenes.MainMenu;
        // The flags are in order: level select, main panel, credits, and the extra credits object
        // that opens with it.
        bool[] Shown() => new[] { menu.Levels.activeSelf, menu.MainPanel.activeSelf, menu.Credits.activeSelf, menu.CreditsEx.activeSelf };
        menu.Ui.Level_Select();
        Assert.Equal(new[] { true, false, false, false }, Shown());
        menu.Ui.ExitLevelSelect();
        Assert.Equal(new[] { false, true, false, false }, Shown());
        menu.Ui.open_Credits();
        Assert.Equal(new[] { false, false, true, true }, Shown());
        menu.Ui.exit_credits();
        Assert.Equal(new[] { false, true, false, false }, Shown());

        // exit saves whatever LiveData holds, even a level never reached through levelup.
        LiveData.instance.current_level = 5;
        menu.Ui.exit();
        Assert.Equal(5, SaveSys.Load().current_level);
    }

    [Fact]
    public void Credits_scroll_up_stop_while_dragged_and_return_to_the_menu_past_1200()
    {
        SceneManager.LoadScene("MainMenu");
        var menu = Scenes.MainMenu;
        var credits = menu.Credits.GetComponent<RectTransform>();
        menu.Ui.open_Credits();
        // Opening credits resets the panel to -915. Half a second then raises it by 200, a speed
        // of 400 a second.
        Assert.Equal(-915, credits.anchoredPosition.y);
        EngineHost.Frame(0.5f);
        Assert.Equal(-715, credits.anchoredPosition.y);

        // A drag 50 pixels down moves the panel down 50 and pauses the automatic scroll, so the
        // next frame leaves it at -765.
        menu.CreditsScroll.OnDrag(new PointerEventData { pressPosition = new Vector2(0, 100), position = new Vector2(0, 50) });
        EngineHost.Frame(0.5f);
        Assert.Equal(-765, credits.anchoredPosition.y);
        menu.CreditsScroll.OnEndDrag(new PointerEventData());
        // Once the drag ends, scrolling resumes. Nine half-second frames add 1800 and reach 1035,
        // still under 1200. The tenth frame reaches 1235 and returns to the main panel.
        Frames(9, 0.5f);
        Assert.True(menu.Credits.activeSelf);
        EngineHost.Frame(0.5f);
        Assert.False(menu.Credits.activeSelf);
        Assert.True(menu.MainPanel.activeSelf);
    }

    [Fact]
    public void Level_grid_starts_at_its_lower_bound_and_drags_scaled_and_clamped()
    {
        SceneManager.LoadScene("MainMenu");
        var menu = Scenes.MainMenu;
        var grid = menu.Grid.GetComponent<RectTransform>();
        menu.Ui.Level_Select();
        // Six buttons make (6 - 1) / 5 = 1 row of pitch 200, so the bound is 100.
        Assert.Equal(-100, grid.anchoredPosition.y);
        // 100 pixels on the 2160-pixel screen move 50.
        menu.Grid.OnDrag(new PointerEventData { pressPosition = new Vector2(0, 500), position = new Vector2(0, 600) });
        // Ending the drag keeps the offset, so the grid rests at -50 instead of snapping back to
        // -100.
        menu.Grid.OnEndDrag(new PointerEventData());
        Assert.Equal(-50, grid.anchoredPosition.y);
        // A 1000-pixel drag up scales to 500, which would take the grid from -50 to 450, so it is
        // clamped at 100. The reverse drag from 100 would reach -400 and is clamped at -100.
        menu.Grid.OnDrag(new PointerEventData { pressPosition = new Vector2(0, 0), position = new Vector2(0, 1000) });
        Assert.Equal(100, grid.anchoredPosition.y);
        menu.Grid.OnDrag(new PointerEventData { pressPosition = new Vector2(0, 1000), position = new Vector2(0, 0) });
        Assert.Equal(-100, grid.anchoredPosition.y);
    }

    [Fact]
    public void Back_button_loads_the_main_menu()
    {
        // retu on a last component loads MainMenu even when no menu scene was loaded before.
        Scenes.Make("Back").AddComponent<last>().retu();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
