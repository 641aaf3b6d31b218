/*
 * While enabled, listens for daily reward claims, looks up the claimed day's reward and adds its
 * amount to the currency balance.
 */
using UnityEngine;
using LanleRex;

public class IntegrationDailyRewards : MonoBehaviour {
	
	void OnEnable () {
		DailyRewards.onClaimPrize += OnClaimPrizeDailyRewards;
	}
	
	void OnDisable () {
		DailyRewards.onClaimPrize -= OnClaimPrizeDailyRewards;
	}
	
	public void OnClaimPrizeDailyRewards (int day) {
		Reward reward = DailyRewards.instance.GetReward(day);
		print(reward.unit);

		CurrencySystem.Instance.AddMoney(reward.reward);

	}
}
