/*
 * Serializable reward entry: a unit label, integer amount and display sprite.
 */
using UnityEngine;

namespace LanleRex {
    [System.Serializable]
	public class Reward {
		public string unit;
		public int reward;
		public Sprite sprite;
	}
}
