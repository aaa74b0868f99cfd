/// <summary>
/// This interface allows you to create a task and queue it using the <see cref="Task.Queue()"/> method.
/// When the <see cref="Condition()"/> returns true, the <see cref="Excute()"/> method is called.
/// When it returns false, the task's position in the queue is shifted one position to the end of the list.  
/// </summary>
public interface ITask
{
    /// <summary>
    /// This function returns <c>true</c> for when the task is ready to be excuted.
    /// If it returns <c>false</c>, the task will be queued again.
    /// </summary>
    /// <returns></returns>
    bool Condition();

    /// <summary>
    /// This function is called when the Condition() returns <c>true</c> and the queued task reaches position 0.  
    /// </summary>
    void Excute();
}
