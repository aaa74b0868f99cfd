/*
 * Forwards an Action to ALCommonStepActionMonoTask.addNextFrameTask with a null second argument.
 */
namespace GarvaFen
{
    public static class ALCommonTaskController
    {
        // 下一帧Update中执行
        public static void CommonActionAddNextFrameTask( System.Action _action )
        {
            ALCommonStepActionMonoTask.addNextFrameTask( _action, null );
        }
    }
}
