namespace GarvaFen
{
    // 框架中的步骤计数器即游戏的StepCounter
    public class ALStepCounter : StepCounter
    {
    }
}
