/*
 * Android ad tools that pass the personalized-ads block flag to the Java mediation service on the
 * activity's UI thread; the IDFA request and Dispose do nothing here.
 */
using UnityEngine;
using System;

namespace FenvaDex.Union
{
    public class LGAndroidAdTools : LGAbsAdTools
    {
        public override void BlockPersonalizedAds(bool block) {
            AndroidJavaRunnable runnable = () => {
                try {
                    // Any exception from the Java call is caught and dropped without logging.
                    LGAndroidAdObjectFactory.GetMediationAdService().Call("blockPersonalizedAds", block);
                } catch (Exception) {
                    
                }
            };
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void iOS_RequireIDFA(Action<bool, string> requireCallback) {
            
        }

        public override void Dispose()
        {
            
        }
    }
}
