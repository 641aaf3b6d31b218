using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanleRex {
    public class DailyRewards : MonoBehaviour {
        public static DailyRewards instance;
        public static event Action<int> onClaimPrize;

        public List<Reward> rewards;

        const string LAST_CLAIM_KEY = "DailyRewardsLastClaim";
        const string DAY_KEY = "DailyRewardsDay";

        void Awake () {
            instance = this;
        }

        public Reward GetReward (int day) {
            return rewards[day - 1];
        }

        // Once per calendar day: the next day in a row moves on by one, a missed day or the end of the list starts again at 1.
        public void ClaimPrize () {
            DateTime today = DateTime.Today;
            int day = 1;

            if (PlayerPrefs.HasKey(LAST_CLAIM_KEY)) {
                DateTime lastClaim = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(LAST_CLAIM_KEY)));
                if (lastClaim == today)
                    return;

                int lastDay = PlayerPrefs.GetInt(DAY_KEY);
                if (lastClaim == today.AddDays(-1) && lastDay < rewards.Count)
                    day = lastDay + 1;
            }

            PlayerPrefs.SetString(LAST_CLAIM_KEY, today.ToBinary().ToString());
            PlayerPrefs.SetInt(DAY_KEY, day);

            if (onClaimPrize != null)
                onClaimPrize(day);
        }
    }
}
