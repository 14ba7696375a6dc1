/*
 * Drives the Menu scene's garage shop through typed commands and checks the score, train browsing,
 * upgrade sliders, wagon rows, the rewarded ad and the hand-off to the Game scene. Each test sets
 * PlayerPrefs keys before Load so the scene starts from them. A test may raise Score between
 * presses, and the next purchase reads the new value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Garage : Play
{
    static TrainSelect Shop { get { return TrainSelect.Instance; } }

    [Fact]
    public void OpensWithSavedScoreTrainLevelsPricesAndWagonRows()
    {
        PlayerPrefs.SetFloat("Svalue00", 2);
        PlayerPrefs.SetFloat("Svalue03", 3);
        PlayerPrefs.SetInt("Trainlist10", 1);
        Load("Menu", 1234);
        Assert.Equal("1234", TextOf("Score"));
        Assert.Equal("Standart Train", TextOf("TrainNameText"));
        Assert.Equal("0", TextOf("TrainCost"));
        Assert.True(Shop.trains[0].activeSelf);
        Assert.False(Shop.trains[1].activeSelf);
        Assert.True(Shop.Play.activeSelf);
        Assert.False(Shop.Buy.activeSelf);
        // The key "Svalue" + train + slot sets a slider, so "Svalue03" = 3 appears as slider 3 of
        // train 0.
        Assert.Equal(new float[] { 2, 0, 0, 3, 0 }, Shop.sliders.Select(s => s.value));
        // round(100*t^(t/6)) with t = level + 1
        Assert.Equal("173", Shop.money[0].text);
        // A slot at level 0 gives t = 1, and 100 * 1^(1/6) = 100.
        Assert.Equal("100", Shop.money[1].text);
        // Two rows appear when slider 3 is at 3, but test WagonRowBuysLevelsUntilFive gets one row
        // at level 2.
        Assert.Equal(2, Shop.TrainsList.Count);
        Assert.Equal("6", Shop.TrainsList[0].Col.text);
        Assert.Equal("500", Shop.TrainsList[0].Cost.text);
    }

    [Fact]
    public void NextAndPrevBrowseTheTrainsWithinTheList()
    {
        // Train 1's wagon count is at its maximum; the owned trains 0 and 2 beside it still show
        // their own prices.
        PlayerPrefs.SetFloat("Svalue13", 4);
        PlayerPrefs.SetInt("store2", 1);
        Load("Menu", 0);
        // Train 1 is not owned, so Buy replaces Play and its 3000 price shows.
        Do("press TrainSelect Next");
        Assert.Equal("Sky Train", TextOf("TrainNameText"));
        Assert.Equal("3000", TextOf("TrainCost"));
        Assert.True(Shop.trains[1].activeSelf);
        Assert.False(Shop.trains[0].activeSelf);
        Assert.True(Shop.Buy.activeSelf);
        Assert.False(Shop.Play.activeSelf);
        Assert.True(Shop.buttonPrev.activeSelf);
        Do("press TrainSelect Next");
        // Train 2 is owned through "store2", so its slot 3 shows the level-0 price of 100 and a
        // buy button.
        Assert.Equal("100", Shop.money[3].text);
        Assert.True(Shop.buybutton[3].activeSelf);
        // Index 4 is the last train reached, so Next hides there, and five Prev presses return to
        // index 0.
        Do("press TrainSelect Next", "press TrainSelect Next", "press TrainSelect Next");
        Assert.Equal("Miracle Train", TextOf("TrainNameText"));
        Assert.False(Shop.buttonNext.activeSelf);
        for (int i = 0; i < 5; i++) Do("press TrainSelect Prev");
        Assert.Equal("Standart Train", TextOf("TrainNameText"));
        Assert.False(Shop.buttonPrev.activeSelf);
        Assert.True(Shop.Play.activeSelf);
        Assert.Equal("100", Shop.money[3].text);
    }

    [Fact]
    public void BuyShipPaysAndOwnsTheTrainOnlyWithEnoughScore()
    {
        Load("Menu", 2999);
        // A score of 2999 is one short of the 3000 price, so nothing is paid or owned.
        Do("press TrainSelect Next", "press TrainSelect BuyShip");
        Assert.Equal(2999, Saved);
        Assert.True(Shop.Buy.activeSelf);
        PlayerPrefs.SetInt("Score", 5000);
        Do("press TrainSelect BuyShip");
        // 5000 - 3000 leaves 2000, which is saved and shown.
        Assert.Equal(2000, Saved);
        Assert.Equal("2000", TextOf("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("store1"));
        Assert.True(Shop.Play.activeSelf);
        Assert.False(Shop.Buy.activeSelf);
        Assert.True(Shop.buybutton[0].activeSelf);
    }

    [Fact]
    public void BuyUpPaysTheShownPriceAndStopsAtTheMaximum()
    {
        PlayerPrefs.SetFloat("Svalue03", 3);
        Load("Menu", 99);
        Do("press TrainSelect buyUP 0");
        Assert.Equal(99, Saved);
        Assert.Equal(0, Shop.sliders[0].value);
        PlayerPrefs.SetInt("Score", 1000);
        Do("press TrainSelect buyUP 0");
        // The level-0 price of 100 is paid, so 1000 drops to 900.
        Assert.Equal(900, Saved);
        Assert.Equal(1, Shop.sliders[0].value);
        // At level 1, t = 2 and 2^(2/6) ≈ 1.26 gives 126.
        Assert.Equal("126", Shop.money[0].text);
        Do("press TrainSelect buyUP 3");
        // At level 3, t = 4 and 4^(4/6) ≈ 2.52 gives 252. The slider then reaches 4 and the buy
        // button hides.
        Assert.Equal(900 - 252, Saved);
        Assert.Equal(4, Shop.sliders[3].value);
        Assert.False(Shop.buybutton[3].activeSelf);
    }

    [Fact]
    public void WagonRowBuysLevelsUntilFive()
    {
        PlayerPrefs.SetFloat("Svalue03", 2);
        PlayerPrefs.SetInt("Trainlist10", 4);
        Load("Menu", 1249);
        TrainList row = Shop.TrainsList.Single();
        Do("press TrainList OnClick");
        Assert.Equal(4, row.lvl);
        // At level 4 the price is 1250, so 1249 buys nothing.
        Assert.Equal(1249, Saved);
        PlayerPrefs.SetInt("Score", 1250);
        Do("press TrainList OnClick");
        // A score equal to the price is enough, leaving 0. At level 5 the row hides its button and
        // saves 5.
        Assert.Equal(0, Saved);
        Assert.Equal("14", row.Col.text);
        Assert.Equal("1500", row.Cost.text);
        Assert.False(row.Buybtn.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("Trainlist10"));
    }

    [Fact]
    public void RewardAdPausesAndAddsCoins()
    {
        Load("Menu", 100);
        Do("press GBNHZbtnReward OnClick");
        Assert.True(Get("Loading").activeSelf);
        Do("wait 2");
        // The ad pays 500 once the 2-second wait ends, and the Loading object is gone by then.
        Assert.Equal(600, Saved);
        Assert.Equal("600", TextOf("Score"));
        Assert.Null(Get("Loading"));
        Assert.Contains("rewarded ad showing, time scale 0", output.ToString());
        Assert.Contains("analytics: Get Money", output.ToString());
        Assert.Equal(1, Time.timeScale);
        // An ad closed before its end pays nothing.
        Heyzap.HZIncentivizedAd.closeNextEarly = true;
        Do("press GBNHZbtnReward OnClick", "wait 2");
        Assert.Equal(600, Saved);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PlayLoadsTheGameWithTheChosenTrain()
    {
        Load("Menu", 3000);
        // Exactly 3000 buys train 1, and the Game scene's player then shows train 1 only.
        Do("press TrainSelect Next", "press TrainSelect BuyShip", "press TrainSelect PlayButton");
        Assert.Equal("Game", Application.loadedLevelName);
        trainCar player = Get("PLAYER").GetComponent<trainCar>();
        Assert.True(player.trains[1].activeSelf);
        Assert.False(player.trains[0].activeSelf);
    }
}
