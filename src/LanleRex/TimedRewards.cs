/*
 * Lets one prize be claimed per waitTime seconds, 3600 by default, with the last claim stored in
 * PlayerPrefs as a binary DateTime. A successful claim records the time and raises onClaimPrize
 * with the index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LanleRex {
    public class TimedRewards : MonoBehaviour {
        public static TimedRewards instance;
        public static event Action<int> onClaimPrize;

        public List<Reward> rewards;
        public float waitTime = 3600;

        const string LAST_CLAIM_KEY = "TimedRewardsLastClaim";

        void Awake () {
            instance = this;
        }

        public Reward GetReward (int index) {
            return rewards[index];
        }

        public void ClaimPrize (int index) {
            DateTime now = DateTime.Now;

            if (PlayerPrefs.HasKey(LAST_CLAIM_KEY)) {
                DateTime lastClaim = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(LAST_CLAIM_KEY)));
                // With a claim at 10:00, a try at 10:30 is 1800 s, under 3600, so it returns
                // without recording anything; a single timer covers every index.
                if ((now - lastClaim).TotalSeconds < waitTime)
                    return;
            }

            PlayerPrefs.SetString(LAST_CLAIM_KEY, now.ToBinary().ToString());

            if (onClaimPrize != null)
                onClaimPrize(index);
        }
    }
}
