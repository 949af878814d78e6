// Each test starts the game as the host does, on a save folder of its own, and drives it through the
// host's scenes and the buttons a player presses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance per test, so every test boots on its own empty save folder; the
/// tests share the engine's static state, which is why parallel runs are turned off.
/// </summary>
public class GameTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        // Static state outlives a test: ADS_RESULT is cleared so ads finish unless a test sets it,
        // and the banner flag is reset because boot does not touch it.
        Environment.SetEnvironmentVariable("ADS_RESULT", null);
        Advertisement.Banner.Hide();
        Host.boot(folder);
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Boots again on the same folder, so the game reads back whatever save and timestamp files the
    /// run wrote.
    /// </summary>
    void restart() => Host.boot(folder);
    /// <summary>
    /// Each command must print nothing, so an unknown name or a missing component fails the test;
    /// every command also runs one frame.
    /// </summary>
    static void press(params string[] commands) { foreach (string c in commands) Assert.Equal("", Host.run(c)); }
    static void frame() => Host.wait(Host.frame);
    /// <summary>
    /// Last takes the most recently created object of that name.
    /// </summary>
    static GameObject find(string name) => EngineLoop.objects.Last(g => g.name == name);
    static bool shown(string name) => find(name).activeInHierarchy;
    static string text(string name) => find(name).GetComponent<Text>().text;
    static GameManager game => GameManager.instance;
    static GamePlay play => GamePlay.instance;
    static TimeBar bar => UnityEngine.Object.FindObjectOfType<TimeBar>();
    static AudioSource music => SoundManager.instance.audioLoop;
    static string effect => SoundManager.instance.audioFX.lastOneShot.name;
    /// <summary>
    /// The step of each lane object, in listPool order.
    /// </summary>
    static int[] steps => play.listPool.Select(g => g.GetComponent<ObjectMove>().stepMove).ToArray();
    /// <summary>
    /// Taps forward once per round and records the tag of play.objectType after each tap.
    /// </summary>
    static List<string> spawnedByTaps(int taps)
    {
        List<string> spawned = new List<string>();
        for (int i = 0; i < taps; i++)
        {
            press("GamePlay.ClickX1");
            spawned.Add(play.objectType.tag);
        }
        return spawned;
    }

    /// <summary>
    /// Whole seconds since 1970 in UTC, the unit the epoch files hold.
    /// </summary>
    static int now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    [Fact]
    public void StartUpLoadsConfigAndSaveAndOpensLobby()
    {
        Assert.Equal("Lobby", EngineLoop.scene);
        // The config's character total matches the seven prefabs boot makes.
        Assert.Equal(7, Utils.jdConfig["game_config"]["game_total_character"].AsInt);
        // A fresh folder gives the defaults: first login, music and effects on, only character 0
        // owned, and the title loop playing.
        Assert.True(game.checkFirstLogIn && game.checkBGM && game.checkSFX);
        Assert.Equal(new[] { 0 }, game.listBuy);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("loopTitle", music.clip.name);
        // offSFX alone survives the restart: effects stay muted and music does not.
        press("UIManager.offSFX");
        restart();
        Assert.True(SoundManager.instance.audioFX.mute);
        Assert.False(music.mute);
    }

    [Fact]
    public void TitleAnimationScrollsAndWraps()
    {
        Assert.Equal(1.1f, find("logo").transform.localScale.x, 3);
        // Eleven seconds of title animation carry grass1 and cloud1 through their wrap into these
        // ranges.
        Host.wait(11);
        Assert.InRange(find("grass1").transform.localPosition.x, 1040, 1079);
        Assert.InRange(find("cloud1").transform.localPosition.x, -225, -215);
    }

    [Fact]
    public void OnlyTheSelectedCharacterShows()
    {
        // With character 0 selected, only the first of the seven characters shows.
        Assert.Equal(new[] { true, false, false, false, false, false, false }, game.listCharactor.Select(c => c.activeSelf));
        press("UIManager.clickStart");
        GameObject cat = game.listCharactor[0];
        Assert.Equal(1, game.listCharactor.Count(c => c.activeSelf));
        Assert.True(cat.activeInHierarchy);
        // In GamePlay the selected cat stands at (2, -40, -0.1) with sorting order 1.
        Assert.Equal("(2, -40, -0.1)", cat.transform.localPosition.ToString());
        Assert.Equal(1, cat.GetComponent<MeshRenderer>().sortingOrder);
    }

    [Fact]
    public void SettingsToggleMuteFlipAndAreSaved()
    {
        press("UIManager.clickSetting");
        // Opening settings shows the banner and the panel and hides the character; on a fresh save
        // the on buttons show, and so does flipOff.
        Assert.True(Advertisement.Banner.showing && shown("panelInterface"));
        Assert.False(shown("ChangeChar"));
        Assert.Equal(new[] { true, false, true, false, false, true },
            new[] { "btnOnBGM", "btnOffBGM", "btnOnSFX", "btnOffSFX", "flipOn", "flipOff" }.Select(shown));
        press("UIManager.offBGM", "UIManager.offSFX", "UIManager.onFilp");
        Assert.True(music.mute && SoundManager.instance.audioFX.mute && shown("btnOffBGM") && shown("flipOn"));
        press("UIManager.onSFX", "UIManager.click_back");
        Assert.False(Advertisement.Banner.showing || shown("panelInterface") || SoundManager.instance.audioFX.mute);
        Assert.True(shown("ChangeChar"));
        // After the restart the saved flags read back: music off, effects on again and flip on.
        restart();
        Assert.Equal((false, true, true), (game.checkBGM, game.checkSFX, game.flipButton));
        press("UIManager.clickStart");
        // With flip on, gameplay shows the _nd button pair; turning flip off from the pause panel
        // swaps to the _st pair at once.
        Assert.True(shown("buttonX1_nd") && shown("buttonX2_nd") && !shown("buttonX1_st") && !shown("buttonX2_st"));
        press("UIManager.clickPause", "UIManager.offFlip");
        Assert.True(shown("buttonX1_st") && shown("buttonX2_st") && !shown("buttonX1_nd") && !shown("buttonX2_nd"));
    }

    [Fact]
    public void DailyRewardOncePerDay()
    {
        press("UIManager.clickDailyLogin");
        // A fresh save offers the reward: receive shows and cantReceive does not.
        Assert.True(shown("panelDaily") && shown("receive") && !shown("cantReceive"));
        DailyLogin daily = UnityEngine.Object.FindObjectOfType<DailyLogin>();
        int amount = daily.amount;
        Assert.Equal(amount.ToString(), text("amountText"));
        // checkType chooses coins, otherwise diamonds, for the same amount.
        var reward = daily.checkType ? (amount, 0) : (0, amount);
        press("DailyLogin.receiveItem");
        Assert.Equal(reward, (game.money, game.diamond));
        Assert.True(shown("cantReceive") && !shown("receive"));
        // On the same day after a restart, receive pays nothing more, so the totals stay at one
        // reward.
        restart();
        press("UIManager.clickDailyLogin", "DailyLogin.receiveItem");
        Assert.Equal(reward, (game.money, game.diamond));
        Assert.True(shown("cantReceive"));
        // Dating the save 2000-01-01 makes the next load see a new day and offer the reward again.
        DataManager.instance.lastLogin = "2000-01-01";
        DataManager.instance.saveData();
        restart();
        press("UIManager.clickDailyLogin");
        Assert.True(shown("receive"));
    }

    [Fact]
    public void NavigationOpensScenesAndSwitchesMusic()
    {
        // Gameplay and the tutorial switch the music to loopGame; the lobby and the store play
        // loopTitle.
        press("UIManager.clickStart");
        Assert.Equal(("GamePlay", "loopGame"), (EngineLoop.scene, music.clip.name));
        press("UIManager.clickLobby");
        Assert.Equal(("Lobby", "loopTitle"), (EngineLoop.scene, music.clip.name));
        press("UIManager.clickStore");
        Assert.Equal(("Store", "loopTitle"), (EngineLoop.scene, music.clip.name));
        press("UIManager.clickLobby", "UIManager.clickHowToPlay");
        Assert.Equal(("Tutorial", "loopGame"), (EngineLoop.scene, music.clip.name));
        Assert.True(play.checkTutorial);
    }

    [Fact]
    public void TapsMoveTheLaneAndLand()
    {
        press("UIManager.clickStart");
        // The starting lane is fixed. Traced against the score: X1 lands on the first Fish (1), X2
        // skips the second Fish and lands on the Dog (hit sound, no point), then X1 taps land on a
        // Fish (2), the Hole and a Fish (3).
        Assert.Equal(new[] { "Fish", "Fish", "Dog", "Fish", "Hole", "Fish", "Double" }, play.listPool.Select(g => g.tag));
        press("GamePlay.ClickX1");
        Assert.Equal(1, game.currentScore);
        Assert.Equal("jumpSound", effect);
        // After each tap the seven lane objects stand at steps 6 down to 0.
        Assert.Equal(new[] { 6, 5, 4, 3, 2, 1, 0 }, steps);
        GameObject jumped = play.listPool[0];
        press("GamePlay.ClickX2");
        Assert.Equal(new[] { 6, 5, 4, 3, 2, 1, 0 }, steps);
        Assert.Equal("hitSound", effect);
        press("GamePlay.ClickX1", "GamePlay.ClickX1");
        Assert.True(jumped.activeSelf);
        Assert.Equal(10, jumped.GetComponent<ObjectMove>().stepMove);
        press("GamePlay.ClickX1");
        Assert.False(jumped.activeSelf);
        Assert.Equal(3, game.currentScore);
    }

    [Fact]
    public void LandingEffects()
    {
        // The tutorial starts on the same lane: two Fish give 2, and the third tap lands on the
        // Dog, which costs 8 seconds.
        press("UIManager.clickHowToPlay", "GamePlay.ClickX1", "GamePlay.ClickX1");
        Assert.Equal(2, game.currentScore);
        float time = bar.totalTime;
        press("GamePlay.ClickX1");
        Assert.Equal(time - 8, bar.totalTime, 1);
        // X1 lands on a Fish (3) and X2 jumps the Hole to the next Fish (4), so no hole is set.
        press("GamePlay.ClickX1", "GamePlay.ClickX2");
        Assert.Equal(4, game.currentScore);
        Assert.False(play.checkHole);
        // The Double ends the starting lane, and the tutorial then adds Barrier, AddTime and Star,
        // landed on in turn: both power-ups active, then time back to 100, then a star giving 20
        // fever.
        press("GamePlay.ClickX1", "GamePlay.ClickX1");
        Assert.True(play.checkDouble && play.checkBarrier);
        Assert.Equal("itemSound", effect);
        press("GamePlay.ClickX1");
        frame();
        Assert.Equal(100, bar.totalTime, 0);
        press("GamePlay.ClickX1");
        Assert.Equal(("starSound", 20f), (effect, bar.totalFeverTime));
        // Double and barrier are off by 10.1 seconds.
        Host.wait(10.1f);
        Assert.False(play.checkDouble || play.checkBarrier);
    }

    [Fact]
    public void TimeBarDrainsPulsesAndIntroPauses()
    {
        // With checkFirstLogIn off, the intro pauses play for between 1.4 and 1.6 seconds and ends
        // with goSound; the bar stays at 100 meanwhile.
        game.checkFirstLogIn = false;
        press("UIManager.clickStart");
        Host.wait(1.4f);
        Assert.True(play.checkPause);
        Assert.Equal(100, bar.totalTime, 0);
        Host.wait(0.2f);
        Assert.False(play.checkPause);
        Assert.Equal("goSound", effect);
        float time = bar.totalTime;
        Host.wait(2);
        // The bar drains 1.5 a second: 2 seconds cost 3, and the timeBar fill is totalTime / 100.
        Assert.Equal(time - 3, bar.totalTime, 1);
        Assert.Equal(bar.totalTime / 100, find("timeBar").GetComponent<Image>().fillAmount, 2);
        play.barrierTime = 5;
        frame();
        // barrierTime 5 fills the barrier image to 0.5, i.e. barrierTime / 10.
        Assert.Equal(0.5f, find("powerupBarrier").GetComponent<Image>().fillAmount, 2);
        bar.totalTime = 30;
        Host.wait(0.5f);
        // With 30 left, half a second later the music plays at pitch 1.2 and the background's
        // green channel is under 0.5.
        Assert.Equal(1.2f, music.pitch);
        Assert.True(find("backGroundImage").GetComponent<Image>().color.g < 0.5f);
    }

    [Fact]
    public void PauseStopsTheDrains()
    {
        press("UIManager.clickStart", "UIManager.clickPause");
        Assert.True(shown("panelInterface"));
        float time = bar.totalTime;
        Host.wait(2);
        // While paused, the bar loses at most 0.1 over two seconds; after resuming, two seconds
        // drain more than 2.5 at 1.5 a second.
        Assert.InRange(bar.totalTime, time - 0.1f, time);
        press("UIManager.clickResume");
        Assert.False(shown("panelInterface"));
        Host.wait(2);
        Assert.True(bar.totalTime < time - 2.5f);
    }

    [Fact]
    public void ContinuePromptCostsDiamondsOrAnAd()
    {
        game.diamond = 30;
        // The fifth X1 tap lands on the Hole, the fifth place of the lane; a tenth of a second
        // later the prompt shows with a five-second count and the free-ad button, since no ad has
        // been used.
        press("UIManager.clickStart", "GamePlay.ClickX1", "GamePlay.ClickX1", "GamePlay.ClickX1", "GamePlay.ClickX1", "GamePlay.ClickX1");
        Host.wait(0.1f);
        Assert.True(shown("continuesPanel") && shown("btFree"));
        Assert.Equal(("5", "Use 10 Diamond for continues"), (text("countConText"), text("showUseDiamond")));
        // Continues cost 10 diamonds, then 20: 30 goes to 20 and then to 0, and with 0 left the
        // third clickYes does nothing and the prompt stays.
        press("TimeBar.clickYes");
        Assert.Equal(20, game.diamond);
        Assert.False(shown("continuesPanel"));
        // Each continue refills the bar to 100; setting it to 0 brings the prompt back on the next
        // frame.
        Assert.Equal(100, bar.totalTime, 0);
        bar.totalTime = 0;
        Host.wait(0.1f);
        Assert.Equal("Use 20 Diamond for continues", text("showUseDiamond"));
        press("TimeBar.clickYes");
        Assert.Equal(0, game.diamond);
        bar.totalTime = 0;
        Host.wait(0.1f);
        press("TimeBar.clickYes");
        Assert.True(shown("continuesPanel"));
        // The ad continue refills the bar and records its time, so the next prompt hides btFree.
        press("TimeBar.onClickShowAds");
        Assert.False(shown("continuesPanel"));
        Assert.Equal(100, bar.totalTime, 0);
        bar.totalTime = 0;
        Host.wait(2.5f);
        Assert.False(shown("btFree"));
        // After 2.5 of the count's 5 seconds it reads 3, and 3 more seconds end the game on the
        // result scene.
        Assert.Equal("3", text("countConText"));
        Host.wait(3);
        Assert.Equal("ResultScore", EngineLoop.scene);
        restart();
        // The ad time was saved to epoch.dat and reads back within ten seconds of now.
        Assert.InRange(Utils.epoch, now - 10, now);
    }

    [Fact]
    public void ScoreDisplayStartsFromZero()
    {
        press("UIManager.clickStart");
        // The score text starts at 0 in each new game, not at the last game's score.
        Assert.Equal("0", text("CurrentScore"));
        press("GamePlay.ClickX1");
        Assert.Equal("1", text("CurrentScore"));
        press("UIManager.clickLobby", "UIManager.clickStart");
        Assert.Equal("0", text("CurrentScore"));
    }

    [Fact]
    public void ResultsAddMoneyAndKeepTheHighScore()
    {
        game.money = 100;
        press("UIManager.clickStart", "GamePlay.ClickX1", "GamePlay.ClickX1", "TimeBar.clikNo");
        Assert.Equal("ResultScore", EngineLoop.scene);
        // Two Fish score 2; ending adds the score to money, 100 to 102, and sets the high score.
        Assert.Equal(new[] { "2", "2", "102" }, new[] { "currentScore", "highScore", "totalMoney" }.Select(text));
        restart();
        Assert.Equal((102, 2), (game.money, game.highScore));
        press("UIManager.clickStart", "GamePlay.ClickX1", "TimeBar.clikNo");
        // A later score of 1 adds 1 more money and leaves the high score at 2.
        Assert.Equal(new[] { "1", "2", "103" }, new[] { "currentScore", "highScore", "totalMoney" }.Select(text));
    }

    [Fact]
    public void StoreBrowsingShowsPricesAndButtons()
    {
        game.money = 600;
        press("UIManager.clickStore");
        Host.wait(0.1f);
        // Character 0 is free and already selected, so neither the buy nor the select button
        // shows.
        Assert.Equal("FREE!!", text("textPriceCat"));
        Assert.True(shown("nowSelectCat") && !shown("buyCatButton") && !shown("selectorCatButton"));
        press("Store.clickRightButton");
        // Character 1 costs 500, affordable with 600; character 2 costs 1000, which is not.
        Assert.Equal("500 $", text("textPriceCat"));
        Assert.True(shown("buyCatButton") && !shown("canNotBuyCat") && !shown("nowSelectCat"));
        // Browsing shows the browsed character in place of the selected one.
        Assert.Equal(new[] { false, true }, game.listCharactor.Take(2).Select(c => c.activeSelf));
        press("Store.clickRightButton");
        Assert.Equal("1000 $", text("textPriceCat"));
        Assert.True(shown("canNotBuyCat") && !shown("buyCatButton"));
    }

    [Fact]
    public void BuyAndSelectACharacter()
    {
        game.money = 600;
        press("UIManager.clickStore");
        Host.wait(0.1f);
        press("Store.clickRightButton", "Store.clickBuyCat");
        Assert.True(shown("confrimPanelCat"));
        press("Store.clickNoCat");
        Assert.False(shown("confrimPanelCat"));
        Assert.Equal(600, game.money);
        press("Store.clickBuyCat", "Store.clickYesCat");
        // Buying takes 500 of the 600 and shows the select button; selecting makes this the
        // character that plays.
        Assert.Equal((100, "100"), (game.money, text("textMoney")));
        Assert.True(shown("selectorCatButton") && !shown("confrimPanelCat") && !shown("buyCatButton"));
        press("Store.clickSelector");
        Assert.Equal(1, game.checkCharacterID);
        Assert.True(shown("nowSelectCat") && !shown("selectorCatButton"));
        press("UIManager.clickStart");
        Assert.True(game.listCharactor[1].activeSelf && !game.listCharactor[0].activeSelf);
        restart();
        // The purchase is saved: listBuy is {0, 1}.
        Assert.Equal(new[] { 0, 1 }, game.listBuy);
        game.money = 3600;
        press("UIManager.clickStore");
        Host.wait(0.1f);
        // Ten diamonds cost 3000 coins: 3600 leaves 600, under character 2's 1000, so the cat
        // button turns to cannot-buy.
        press("Store.clickRightButton", "Store.clickRightButton", "Store.clickOpenDiamond", "Store.clickBuyDiamond", "Store.clickYesDiamond");
        Assert.True(shown("canNotBuyCat") && !shown("buyCatButton"));
    }

    [Fact]
    public void BuyDiamondsForCoins()
    {
        game.money = 3500;
        press("UIManager.clickStore", "Store.clickOpenDiamond");
        Assert.True(shown("diamondPanel") && shown("buyDiamond_10Button"));
        press("Store.clickBuyDiamond");
        Assert.True(shown("confrimPanelDiamond"));
        press("Store.clickYesDiamond");
        // 3500 minus 3000 leaves 500, below the pack's price, so its button gives way to
        // cannotBuy10Diamond.
        Assert.Equal((10, 500, "10"), (game.diamond, game.money, text("textDiamond")));
        Assert.True(shown("cannotBuy10Diamond") && !shown("buyDiamond_10Button") && !shown("confrimPanelDiamond"));
        press("Store.clickCloseDiamond");
        Assert.False(shown("diamondPanel"));
        restart();
        Assert.Equal(10, game.diamond);
        game.money = 3600;
        press("UIManager.clickStore");
        Host.wait(0.1f);
        // Spending 1000 of 3600 on a cat leaves 2600, under 3000, so the diamond button turns off
        // as well.
        press("Store.clickRightButton", "Store.clickRightButton", "Store.clickBuyCat", "Store.clickYesCat");
        Assert.True(shown("cannotBuy10Diamond") && !shown("buyDiamond_10Button"));
    }

    [Fact]
    public void FreeDiamondsFromAnAd()
    {
        press("UIManager.clickStore");
        Assert.True(shown("btFreeDiamond"));
        press("Store.onFreeDiamond");
        // A finished free-diamond ad gives 2 diamonds and hides its button; the wait still holds
        // after a restart because its time is saved.
        Assert.Equal((2, "2"), (game.diamond, text("textDiamond")));
        Assert.False(shown("btFreeDiamond"));
        restart();
        press("UIManager.clickStore");
        Assert.False(shown("btFreeDiamond"));
    }

    [Fact]
    public void HowToPlayLaysPowerUpsFirstThenAStarEvery13th()
    {
        game.checkFirstLogIn = false;
        press("UIManager.clickHowToPlay");
        // After the starting lane the tutorial adds Barrier, AddTime and Star, and the fourteenth
        // spawn is a Star again.
        List<string> spawned = spawnedByTaps(14);
        Assert.Equal(new[] { "Barrier", "AddTime", "Star" }, spawned.Take(3));
        Assert.Equal("Star", spawned[13]);
    }

    [Fact]
    public void MusicAndEffects()
    {
        press("UIManager.clickSetting");
        // Buttons play clickSound. Muted music keeps playing silently, so unmuting during gameplay
        // brings back the game loop.
        Assert.Equal("clickSound", effect);
        press("UIManager.offBGM", "UIManager.click_back", "UIManager.clickStart");
        Assert.Equal("loopGame", music.clip.name);
        Assert.True(music.mute && music.isPlaying);
        press("UIManager.onBGM");
        Assert.False(music.mute);
        bar.totalTime = 0;
        frame();
        press("TimeBar.onClickShowAds");
        // After an ad continue the music volume is back at 1.
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void SaveIsEncryptedAndReadBack()
    {
        game.money = 1234;
        game.diamond = 7;
        game.highScore = 99;
        game.listBuy.Add(3);
        game.checkCharacterID = 3;
        game.checkFirstLogIn = false;
        game.flipButton = true;
        DataManager.instance.saveData();
        string file = File.ReadAllText(Path.Combine(folder, "save.dat"));
        // Neither the plain number nor a field name appears in the saved file.
        Assert.DoesNotContain("1234", file);
        Assert.DoesNotContain("money", file);
        restart();
        Assert.Equal((1234, 7, 99, 3, false, true), (game.money, game.diamond, game.highScore, game.checkCharacterID, game.checkFirstLogIn, game.flipButton));
        // listBuy comes back with the added 3.
        Assert.Equal(new[] { 0, 3 }, game.listBuy);
    }

    [Fact]
    public void Rules_LevelTable()
    {
        press("UIManager.clickStart");
        var table = new[] { 50, 51, 101 }.Select(count =>
        {
            play.getLevelState(count);
            return (play.levelStateNow, play.fishPercent, play.dogPercent, play.holePercent);
        });
        // Counts 50, 51 and 101 pick levels one, two and three with their percentages; level one
        // has a hole percentage of 0.
        Assert.Equal(new[] { (GamePlay.levelState.levelOne, 80, 100, 0), (GamePlay.levelState.levelTwo, 70, 95, 100), (GamePlay.levelState.levelThree, 50, 80, 100) }, table);
        // Past 150 the count restarts at 0.
        play.countLevel = 151;
        play.getLevelState(151);
        Assert.Equal(0, play.countLevel);
    }

    [Fact]
    public void Rules_NoHazardAfterAHazardAndAPowerUpOnCount50()
    {
        game.checkFirstLogIn = false;
        press("UIManager.clickStart");
        // Over 160 taps no two hazards come in a row, a Hole appears after the fifty-first spawn,
        // spawn 13 is a Star or a Fish, and spawn 50 is a power-up.
        List<string> spawned = spawnedByTaps(160);
        Func<string, bool> hazard = tag => tag == "Dog" || tag == "Hole";
        for (int i = 1; i < spawned.Count; i++) Assert.False(hazard(spawned[i - 1]) && hazard(spawned[i]), "two hazards at " + i);
        Assert.Contains("Hole", spawned.Skip(51));
        Assert.Contains(spawned[13], new[] { "Star", "Fish" });
        Assert.Contains(spawned[50], new[] { "Double", "Barrier", "AddTime" });
    }

    [Fact]
    public void Rules_BarrierBlocksOneHitAndFeverComesOnTheFifthStar()
    {
        press("UIManager.clickStart");
        GameObject lane = play.listPool[0];
        play.checkDouble = true;
        play.doubleTime = 10;
        play.deactivateObject(lane, "Fish");
        // With double on, a Fish scores 2.
        Assert.Equal(2, game.currentScore);
        play.checkBarrier = true;
        play.barrierTime = 10;
        play.deactivateObject(lane, "Dog");
        frame();
        Assert.False(play.checkBarrier);
        // A Barrier absorbs the first Dog, leaving no barrier and the time still at 100; the next
        // Dog costs 8, down to 92.
        Assert.Equal(100, bar.totalTime, 0);
        play.deactivateObject(lane, "Dog");
        frame();
        Assert.Equal(92, bar.totalTime, 0);
        for (int i = 0; i < 4; i++)
        {
            play.checkStar = true;
            frame();
        }
        Assert.False(play.checkFever);
        // Each star adds 20 to the fever bar: four give 80 and no fever, and the fifth starts it
        // and shows bgFever, with feverSound a frame later.
        Assert.Equal(80, bar.totalFeverTime);
        play.checkStar = true;
        frame();
        Assert.True(play.checkFever && shown("bgFever"));
        frame();
        Assert.Equal("feverSound", effect);
        play.deactivateObject(lane, "Fish");
        play.deactivateObject(lane, "Star");
        play.deactivateObject(lane, "Hole");
        // In fever a Fish, a Star and a Hole take the score from 2 to 15, and the Hole sets no
        // hole.
        Assert.Equal(15, game.currentScore);
        Assert.False(play.checkHole);
        Host.wait(1);
        // A second into fever the bar reads 85 and bgFever1 has scrolled into this range; six
        // seconds more end the fever.
        Assert.Equal(85, bar.totalFeverTime, 0);
        Assert.InRange(find("bgFever1").transform.localPosition.x, -1080, -1040);
        Host.wait(6);
        Assert.False(play.checkFever || shown("bgFever"));
    }

    [Fact]
    public void Rules_AdButtonsWait300SecondsAcrossRestartsAndAFailedAdEndsTheGame()
    {
        // The continue ad used 290 seconds ago is still within its 300-second wait, while the shop
        // ad used 310 seconds ago is free again.
        File.WriteAllText(Path.Combine(folder, "epoch.dat"), (now - 290).ToString());
        File.WriteAllText(Path.Combine(folder, "epochShop.dat"), (now - 310).ToString());
        restart();
        press("UIManager.clickStore");
        Assert.True(shown("btFreeDiamond"));
        Environment.SetEnvironmentVariable("ADS_RESULT", "Failed");
        // A failed ad gives no diamonds.
        press("Store.onFreeDiamond");
        Assert.Equal(0, game.diamond);
        press("UIManager.clickLobby", "UIManager.clickStart");
        bar.totalTime = 0;
        frame();
        Assert.True(shown("continuesPanel"));
        Assert.False(shown("btFree"));
        // With the free continue still waiting, btFree is hidden, and a failed continue ad ends
        // the game.
        press("TimeBar.onClickShowAds");
        Assert.Equal("ResultScore", EngineLoop.scene);
    }

    [Fact]
    public void Rules_StoreStopsAtBothEnds()
    {
        game.money = 10000;
        press("UIManager.clickStore");
        Host.wait(0.1f);
        // Left at the first character does nothing; seven presses of right stop at the seventh,
        // priced 10000 and affordable with 10000, with one character shown.
        press("Store.clickLeftButton");
        Assert.Equal("FREE!!", text("textPriceCat"));
        for (int i = 0; i < 7; i++) press("Store.clickRightButton");
        Assert.Equal("10000 $", text("textPriceCat"));
        Assert.True(shown("buyCatButton"));
        Assert.Equal(1, game.listCharactor.Count(c => c.activeSelf));
    }

    [Fact]
    public void Rules_DailyRewardBands()
    {
        press("UIManager.clickDailyLogin");
        DailyLogin daily = UnityEngine.Object.FindObjectOfType<DailyLogin>();
        // Rows are (randomType, randomAmount, coins, reward) and pin the edges: type 70 gives
        // coins and 71 diamonds; amount 50 gives 500 coins, 70 gives 2000 and 71 gives 5000;
        // diamond amounts 50, 80 and 81 give 1, 5 and 10.
        var bands = new[] { (70, 50, true, 500), (70, 70, true, 2000), (0, 71, true, 5000), (71, 50, false, 1), (99, 80, false, 5), (99, 81, false, 10) };
        foreach (var (type, amount, fish, reward) in bands)
        {
            game.randomType = type;
            game.randomAmount = amount;
            daily.randomItem();
            Assert.Equal((fish, reward, reward.ToString(), fish, !fish), (daily.checkType, daily.amount, text("amountText"), shown("fish"), shown("diamond")));
        }
    }
}
