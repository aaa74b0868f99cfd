/*
 * Holds an Animation reference plus show and hide clip names and durations, with no behaviour.
 */
using UnityEngine;

namespace GarvaFen {
	public class ALBasicSubPrefabMono : MonoBehaviour {
        public Animation objAnimation;
        public string showAniName = "show";
        public string hideAniName = "hide";

        public float showAniTime;
        public float hideAniTime;
    }
}
