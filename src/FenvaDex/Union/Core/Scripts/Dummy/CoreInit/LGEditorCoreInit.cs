/*
 * Init completes synchronously: it fills a success info with fixed device-id text and calls
 * successCallBack if non-null. failCallBack is never invoked.
 */
using System;

namespace FenvaDex.Union.Core.Scripts.Dummy.CoreInit
{

    public class LGEditorCoreInit : LGAbsCoreInit
    {
        public override void Init(Action<LGInitSuccessInfo> successCallBack, Action<int, string> failCallBack)
        {
            var initSuccessInfo = new LGInitSuccessInfo()
            {
                // 考虑到设备id动态化需求 没有从sdk去取字段
                DeviceID = "Editor 模拟测试,以真机为准"
            };
            successCallBack?.Invoke(initSuccessInfo);
        }
    }
}
