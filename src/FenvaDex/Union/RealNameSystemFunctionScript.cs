/*
 * Handles two real-name menu IDs. One starts the SDK's real-name authentication. The other asks
 * whether this device is already verified and logs either the adult and verified flags or the
 * error code and message. Other IDs are ignored.
 */
using LGSDK.Mediation.DevKit;
using LGSDKDevKit;
using UnityEngine;

namespace FenvaDex.Union
{
    public class RealNameSystemFunctionScript : Singeton<RealNameSystemFunctionScript>, IFunctionDispatcher
    {
        public void FunctionDispatch(string itemNameId)
        {
            switch (itemNameId)
            {
                case "real_name_authentication":
                    // No result callback is passed here, so nothing comes back to this class from
                    // the call.
                    NewOpenSDKCore.RealNameService.RealNameAuth();
                    break;
                case "check_if_the_real_name_authentication":
                    NewOpenSDKCore.RealNameService.CheckDeviceRealName(delegate(bool isAdult, bool isRealNameVerified)
                    {
                        Debug.Log("get device Verified onSuc isRealNameVerified:" + isRealNameVerified + "---isAdult:" + isAdult);
                    }, delegate(int Errno, string ErrMsg)
                    {
                        Debug.Log($"get device Verified info OnFail:{Errno},errMsg:{ErrMsg}");
                    });
                    break;
            }
        }
    }
}
