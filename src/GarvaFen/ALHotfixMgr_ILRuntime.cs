/*
 * Holds a hotfix version as four integer parts and folds them into one number for comparison.
 */
using UnityEngine;
using LitJson;

namespace GarvaFen {
	public class ALHotfixMgr_ILRuntime {

	}

	public class ALHotfixMgr_ILRuntime_Global {
		public class HotfixSCVersion {
			public int main;
			public int sub;
			public int patch;
			public int build;

			public int curVersionNum {
				get {
					return this.main * 1000000 + this.sub * 10000 + this.patch * 100 + this.build;
				}
			}

			public HotfixSCVersion() {
				this.main = 0;
				this.sub = 0;
				this.patch = 0;
				this.build = 0;
			}
			public void setVersion(int _main, int _sub, int _patch, int _build) {
				this.main = _main;
				this.sub = _sub;
				this.patch = _patch;
				this.build = _build;
			}
		}
	}

}
