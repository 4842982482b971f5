/*
 * Plays the game end to end in a separate Player process for each scenario, through Support.Play.
 * Play takes a script of tap, wait, back and show commands, separated by semicolons or newlines,
 * and returns the printed output. Shows splits that output into one state dump per show, and After
 * takes the text following a marker. The asserts then read layouts, sprites, texts, sounds, ads
 * and device calls from those dumps. Route supplies walkthrough taps that bring the game to a
 * given point before a scenario's own commands.
 */
using System.Linq;
using Xunit;
using static Support;

/// <summary>The game played in a fresh Player process for each scenario, by taps.</summary>
public class GameTests
{
    const string EventTap = "tap Game/EventModeTapArea\n";

    /// <summary>
    /// Repeats the event-area tap, which ends in a newline so it can sit between
    /// semicolon-separated commands; Taps(3) gives three tap lines.
    /// </summary>
    static string Taps(int count) { return string.Concat(Enumerable.Repeat(EventTap, count)); }

    [Fact]
    public void StartShowsTheTitleThenRoomOneWithTheOpening()
    {
        // A new game reports a point balance of 0 and opens Room1 with the opening text.
        string output = Play("show;tap title_button_start;show");
        Assert.Contains("layout: Title", output);
        string game = After(output, "> show");
        Assert.Contains("layout: Game\nsub-layouts: Room1\n", game);
        Assert.Contains("sprite Game/BigOther/body: opening_text1", game);
        Assert.Contains("has 0", output);

        // With the point server refusing, starting opens TitlePop over the title instead of the
        // game, and closing it leaves the title with no sub-layout.
        string refused = Play("tap title_button_start;show;tap titlePop_button_close;show", "POINT_SERVER_REFUSE=1");
        Assert.Contains("layout: Title\nsub-layouts: TitlePop\n", refused);
        Assert.Contains("layout: Title\nsub-layouts: \n", After(refused, "> show"));
    }

    [Fact]
    public void RoomsChangeByArrowsBackAndCloseUpsAndLoadTheirAreasAtlases()
    {
        // The six dumps come in order: Room2 with its stage 2 atlas; the Room2Detail4 close-up
        // with its back arrow; Room3 and then Room2 by the arrows; Room4 with a stage 3 atlas and
        // a back arrow; and Room3 again after that arrow and a second's wait, with its stage 2
        // atlas loaded.
        string output = Play(Route(7) + "show;tap room2_anchor;show;tap BackToRoomArrow;tap RoomChangeArrowRight;show;tap RoomChangeArrowLeft;show;" + Route(22, 7) + "show;tap RoomChangeArrowBack;wait 1;show");
        string[] shows = Shows(output);
        Assert.Contains("sub-layouts: Room2\n", shows[0]);
        Assert.Contains("atlas texture_room_1: Image/Room/Stage2/room_stage2_texture1", shows[0]);
        Assert.Contains("sub-layouts: Room2, Room2Detail4\n", shows[1]);
        Assert.Contains("taps: Game/BackToRoomArrow ", shows[1]);
        Assert.Contains("sub-layouts: Room3\n", shows[2]);
        Assert.Contains("sub-layouts: Room2\n", shows[3]);
        Assert.Contains("sub-layouts: Room4\n", shows[4]);
        Assert.Contains("atlas texture_room_3: Image/Room/Stage3/room_stage3_texture3", shows[4]);
        Assert.Contains("Game/RoomChangeArrowBack", shows[4]);
        Assert.Contains("sub-layouts: Room3\n", shows[5]);
        Assert.Contains("atlas texture_room_2: Image/Room/Stage2/room_stage2_texture2", shows[5]);
    }

    [Fact]
    public void ItemsArePickedUpSelectedShownAndCombined()
    {
        // Picking up the key puts item 2 in the first slot and shows it in ItemGet. One tap on the
        // slot selects it, and a second tap opens ItemGet over the close-up. Later dumps follow
        // the slots' items as the route goes on.
        string output = Play(Route(8) + "tap room2detail4_key;show;" + EventTap + "tap Game/ItemArea1;show;tap Game/ItemArea1;show;"
            + Route(28, 9) + "show;" + Route(53, 28) + "show;" + Route(63, 53) + "show;" + Route(69, 63) + "show");
        string[] shows = Shows(output);
        Assert.Contains("sprite Game/ItemImage1: item_2", shows[0]);
        Assert.Contains("sprite Game/ItemGet/item: item_get_2", shows[0]);
        Assert.Contains("sprite Game/ItemArea1: game_item_base_selected", shows[1]);
        Assert.Contains("sub-layouts: Room2, Room2Detail4, ItemGet", shows[2]);
        Assert.Contains("sprite Game/ItemImage1: item_7", shows[3]);
        Assert.Contains("sprite Game/ItemImage3: item_8", shows[3]);
        Assert.Contains("sprite Game/ItemImage1: item_16", shows[4]);
        Assert.Contains("sprite Game/ItemImage1: item_19", shows[5]);
        Assert.Contains("sprite Game/ItemImage1: item_23", shows[6]);
        // From the fifth dump on, exactly one item slot shows an image.
        foreach (string show in shows.Skip(4)) Assert.Single(show.Split('\n'), l => l.StartsWith("sprite Game/ItemImage"));
    }

    [Fact]
    public void EventScriptsPauseAtEachMarkAndGoOnWithATap()
    {
        // Four taps into the opening reach Emily's surprised face, with her voice and a story
        // sound. After 2.9 seconds the face blinks. Five more taps end event mode and show the
        // tutorials. The sailor then starts a mini-character scene with BGM1, and seven taps later
        // the sailor is gone and no text shows.
        string output = Play("tap title_button_start;" + Taps(4) + "show;wait 2.9;show;" + Taps(5) + "show;tap Game/Room1/tutorial1;tap Game/Room1/tutorial2;tap room1_slime_sailor;show;"
            + Taps(7) + "show");
        string[] shows = Shows(output);
        Assert.Contains("text Game/BigCharacter/BigTextArea: きゃーー！！", shows[0]);
        Assert.Contains("sprite Game/BigCharacter/BigFace: big_emily_odoroki", shows[0]);
        Assert.Contains("sound Sound/Voice/01", shows[0]);
        Assert.Contains("sound Sound/story_se", shows[0]);
        Assert.Contains("sprite Game/BigCharacter/BigFace: big_emily_blink", shows[1]);
        Assert.DoesNotContain("EventModeTapArea", shows[2]);
        Assert.Contains("Game/Room1/tutorial1", shows[2]);
        Assert.Contains("text Game/MiniCharacter/MiniTextArea: ", shows[3]);
        Assert.Contains("sprite Game/MiniCharacter/MiniFace: mini_emily_", shows[3]);
        Assert.Contains("music Sound/BGM1", shows[3]);
        Assert.DoesNotContain("room1_slime_sailor", shows[4]);
        Assert.DoesNotContain("text ", shows[4]);
    }

    [Fact]
    public void TheWalkthroughPlaysFromANewGameToTheClearScreen()
    {
        string output = Play(Route());
        // Each of the 13 clear steps sends its director/clear event before the Clear layout
        // appears.
        for (int step = 1; step <= 13; step++) Assert.Contains("director/clear/" + step + "\n", output);
        Assert.Contains("layout: Clear", After(output, "> show"));
    }

    [Fact]
    public void HintsAreBoughtWithCoinsFoundInTheRooms()
    {
        // Two coins are collected in room 1 and two more later, so the coin check shows 4 before
        // any coin is spent.
        string roomOneCoins = "tap hint_coin1;" + EventTap + "tap room1_table;tap room1detail1_table;tap hint_coin2;" + EventTap + "tap BackToRoomArrow;";
        // Three moves right reach a page whose only button is hint 13, with no right arrow. One
        // move left shows hint 12 on the fourth button, and the right arrow is back.
        string pages = "tap hint_page_move_arrow_right;tap hint_page_move_arrow_right;tap hint_page_move_arrow_right;show;tap hint_page_move_arrow_left;show;"
            + "tap hint_page_move_arrow_left;tap hint_page_move_arrow_left;";
        // With no coins, the first hint offers the coin-get pop-up. After four coins are found,
        // hint 1 costs 1 and leaves 3, and the more-hint costs 3 and leaves 0. Hint 2 then offers
        // coins again, and the store charge ends unpaid.
        string output = Play(Route(6) + "tap game_helpIcon;" + pages + "tap hint_list_button1;show;tap Game/HintPop/hintCoinGet/hint_popup_no;tap Game/HintList/hint_back_arrow;"
            + roomOneCoins + Route(7, 6) + "tap hint_coin3;" + EventTap + Route(10, 7) + "tap room3_box_iron1;tap hint_coin4;" + EventTap + "tap BackToRoomArrow;"
            + "tap game_helpIcon;tap hint_coin_conf;show;tap Game/HintPop/hintCoinRest/hint_popup_batsu;"
            + "tap hint_list_button1;tap Game/HintPop/hintCoinUse/hint_popup_yes;show;tap hint_list_button1;show;"
            + "tap hint_more_hint_before;tap Game/HintPop/hintMoreCoinUse/hint_popup_yes;tap hint_more_hint_after;show;"
            + "tap Game/HintMore/hint_back_list;tap hint_list_button2;show;tap Game/HintPop/hintCoinGet/hint_popup_yes;tap Game/HintPop/hintCoinGet/hint_popup_no;"
            + "tap hint_coin_get;show;tap hint_coin_offerwall;tap hint_coin_charge;tap hint_popup_buy;show;tap hint_popup_cancel;tap Game/HintCoin/hint_back_list;show");
        string[] pageShows = Shows(output).Take(2).ToArray();
        Assert.Contains("sprite Game/HintList/scrollView/hint_list_button1: hint_list_button13", pageShows[0]);
        Assert.DoesNotContain("hint_list_button2:", pageShows[0]);
        Assert.DoesNotContain("hint_page_move_arrow_right", pageShows[0]);
        Assert.Contains("sprite Game/HintList/scrollView/hint_list_button4: hint_list_button12", pageShows[1]);
        Assert.Contains("Game/HintList/scrollView/hint_page_move_arrow_right", pageShows[1]);
        string[] shows = Shows(output).Skip(2).ToArray();
        Assert.Contains("Game/HintPop/hintCoinGet/hint_popup_yes", shows[0]);
        Assert.Contains("has 4", output);
        Assert.Contains("sprite Game/HintList/nowPoint/number_1: number4", shows[1]);
        Assert.Contains("sprite Game/HintPop/hintCoinRest/restCoin/number1: number4", shows[1]);
        Assert.Contains("used 1, has 3", output);
        Assert.Contains("sprite Game/HintList/scrollView/hint_list_before1: dummy", shows[2]);
        Assert.Contains("sprite Game/HintList/scrollView/hint_list_before2: hint_list_before2", shows[2]);
        Assert.Contains("sprite Game/Hint/hint_text: hint_1", shows[3]);
        Assert.Contains("sprite Game/Hint/nowPoint/number_1: number3", shows[3]);
        // The hint screen carries web view 1 and the bottom icon ads.
        Assert.Equal("web view 1 | nend icons NendIconAd_bottom", Ads(shows[3]));
        Assert.Contains("used 3, has 0", output);
        Assert.Contains("sprite Game/HintMore/more_hint_text: more_hint_1", shows[4]);
        Assert.Contains("Game/HintPop/hintCoinGet/hint_popup_yes", shows[5]);
        Assert.Contains("sub-layouts: Room3, HintCoin\n", shows[6]);
        Assert.Contains("offer wall", After(output, "> tap hint_coin_offerwall"));
        Assert.Contains("not paid", output);
        Assert.Contains("Game/HintPop/hintCoinCharge/hint_popup_cancel", shows[7]);
        Assert.Contains("sub-layouts: Room3, HintList\n", shows[8]);
    }

    [Fact]
    public void TheCountdownStopsInHintsEndsTheGameAndContinueRestartsIt()
    {
        string output = Play(Route(77) + "show;wait 2;show;tap game_helpIcon;wait 3;tap Game/HintList/hint_back_arrow;show;wait 420;show;" + Taps(4)
            + "show;tap clear_button_review;tap clear_button_more;tap clear_button_next;show");
        string[] shows = Shows(output);
        // Reads the digit right after each timer sprite's "number" name, from number4 down to
        // number1: sprites number0, number6, number5 and number9 give "0659".
        string Timer(string show) => string.Concat(new[] { 4, 3, 2, 1 }.Select(i => show.Split("sprite Game/timer/number" + i + ": number")[1][0]));
        Assert.Equal("0659", Timer(shows[0]));
        Assert.Contains("music Sound/BGM2", shows[0]);
        Assert.Equal("0657", Timer(shows[1]));
        // Three seconds spent in the hint list leave the reading as it was.
        Assert.Equal(Timer(shows[1]), Timer(shows[2]));
        // After the long wait the mini character speaks. Four taps then bring GameOver with the
        // music stopped, a gameover event, and a review link tagged with the GameOver source.
        Assert.Contains("text Game/MiniCharacter/MiniTextArea: もう…", shows[3]);
        Assert.Contains("layout: GameOver", shows[4]);
        Assert.DoesNotContain("music", shows[4]);
        Assert.Contains("director/clear/gameover", output);
        Assert.Contains("[open] market://details?id=YOUR_ANDROID_PACKAGE", output);
        Assert.Contains("utm_source%3DsunkenShip_GameOver%26", output);
        // Continue restarts Room7 with the timer back at its first reading and item 26 still held.
        Assert.Contains("sub-layouts: Room7\n", shows[5]);
        Assert.Equal(Timer(shows[0]), Timer(shows[5]));
        Assert.Contains("sprite Game/ItemImage1: item_26", shows[5]);
    }

    [Fact]
    public void ClearAndTitleButtonsAndBackKeys()
    {
        string output = Play(Route() + "tap clear_button_review;tap clear_button_more;tap clear_button_next;back;show;tap title_button_start;back;show;"
            + "back;show;tap gameQuitAd_button_no;show;back;back");
        // The script has four explicit shows, yet index 4 is read, so the first dump comes from
        // the route itself. In order: the Clear screen's web view sits at y 1332; after next and
        // back the title shows; start then back returns to the title with no music; back at the
        // title opens GameQuitAd with a rectangle banner; and No closes it.
        string[] shows = Shows(output);
        Assert.Contains("[open] market://details?id=YOUR_ANDROID_PACKAGE", output);
        Assert.Contains("utm_source%3DsunkenShip_Clear%26", output);
        Assert.Contains("[open] http://games.example/category.html?category=escape", output);
        Assert.Equal("web view 0", Ads(shows[0]));
        Assert.Contains("at (0,1332 1080x265)", shows[0]);
        Assert.Contains("layout: Title", shows[1]);
        Assert.Contains("layout: Title", shows[2]);
        Assert.DoesNotContain("music", shows[2]);
        Assert.Contains("taps: LS/GameQuitAd/gameQuitAd_button_yes LS/GameQuitAd/gameQuitAd_button_no", shows[3]);
        Assert.Contains("banner_rectangle.php", shows[3]);
        Assert.DoesNotContain("GameQuitAd", shows[4]);
        Assert.Contains("ad nend banner NendBannerAd", shows[4]);
        // The two last backs from the title end the app, which prints its quit line last.
        Assert.EndsWith("[app] quit\n", output);
    }

    /// <summary>
    /// Keeps the lines that start with "ad ", drops that word and keeps the next three words, then
    /// joins the results with " | ". For example, "ad web view 0 at ..." becomes "web view 0".
    /// </summary>
    static string Ads(string show)
    {
        return string.Join(" | ", show.Split('\n').Where(l => l.StartsWith("ad ")).Select(l => string.Join(" ", l.Split(' ').Skip(1).Take(3))));
    }

    [Fact]
    public void EachScreenPlacesItsAds()
    {
        // The title shows only the nend banner. The game adds web view 0 at y 1540 and the top
        // icons with their margins. The hint list has no ads, and a hint shows the bottom icons.
        string output = Play("show;tap title_button_start;show;tap game_helpIcon;show;tap hint_list_button1;show");
        string[] shows = Shows(output);
        Assert.Equal("nend banner NendBannerAd", Ads(shows[0]));
        Assert.Equal("web view 0 | nend banner NendBannerAd | nend icons NendIconAd_top", Ads(shows[1]));
        Assert.Contains("at (0,1540 1080x265)", shows[1]);
        Assert.Contains("\"marginTop\":238.5}", shows[1]);
        Assert.Contains("\"marginLeft\":142.5,\"marginTop\":-375}", shows[1]);
        Assert.Equal("", Ads(shows[2]));
        Assert.Equal("nend icons NendIconAd_bottom", Ads(shows[3]));
        Assert.Contains("\"marginLeft\":0,\"marginTop\":165}", shows[3]);
    }
}
