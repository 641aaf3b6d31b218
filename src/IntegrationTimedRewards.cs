/*
 * While enabled, listens for timed reward claims and prints the reward's unit and amount. No money
 * is credited here.
 */
using UnityEngine;
using LanleRex;

public class IntegrationTimedRewards : MonoBehaviour {
	
	void OnEnable () {
		TimedRewards.onClaimPrize += OnClaimPrizeTimedRewards;
	}
	
	void OnDisable () {
		TimedRewards.onClaimPrize -= OnClaimPrizeTimedRewards;
	}
	
	public void OnClaimPrizeTimedRewards (int index) {
		Reward reward = TimedRewards.instance.GetReward(index);
		print(reward.unit);
		print(reward.reward);
	}
}
