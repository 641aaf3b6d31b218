using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void Job07_Coins_AddSpendAndIgnoreUnaffordable()
    {
        Make<MoodScoreManager>();
        float last = -1;
        Engine.Run(() =>
        {
            CurrencySystem.Instance.OnMoneyUpdated += b => last = b;
            CurrencySystem.Instance.AddMoney(100);
            CurrencySystem.Instance.SpendMoney(30);
            CurrencySystem.Instance.SpendMoney(500);
        });
        Assert.Equal(70, last);
        Assert.True(Engine.Run(() => CurrencySystem.Instance.CanAfford(70)));
        Assert.Equal(70, Engine.Run(() => SaveAndLoad.Instance.GetBalance()));
    }
}
