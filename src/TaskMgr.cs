/*
 * Runs callbacks after a delay in game seconds or in frames. Update must be called each frame; it
 * runs each task whose condition holds and then removes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class TaskMgr : Singleton<TaskMgr>
{
   public List<ITask> taskList = new List<ITask>();
   public void ExcuteDelayTask( Action action , float delay /*seconds*/)
   {
       DelayTask dt = new DelayTask();
       dt.action = action;
       // The delay becomes an absolute Time.time deadline.
       dt.delay = Time.time + delay;
       taskList.Add(dt);
   }
   public void ExcuteDelayFrameTask( Action action , int delayFrame )
   {
       DelayFrameTask dt = new DelayFrameTask();
       dt.action = action;
       // The check is strictly greater, so a task added at frame 100 with delayFrame 2 runs at
       // frame 103 at the earliest.
       dt.frame = Time.frameCount + delayFrame;
       taskList.Add(dt);
       Debug.Log("start f:"+ Time.frameCount);
   }
   public void Update()
   {
       for(int i=0;i<taskList.Count;i++)
       {
         ITask task = taskList[i];
         if(task.Condition())
         {
              task.Excute();
              Debug.Log("Excute f:"+ Time.frameCount);
              // Stepping i back keeps the next task from being skipped; tasks added during Excute
              // are appended and checked in the same pass.
              taskList.RemoveAt(i);
              --i;
         }
       }
   }
}

public class DelayTask : ITask
{
    public float delay;
    public Action action;
    public bool Condition()
    {
        return Time.time > delay; 
    }
    public void Excute()
    {
        if (action != null) action();
    }
}
public class DelayFrameTask : ITask
{
    public int frame;
    public Action action;
    public bool Condition()
    {
        return Time.frameCount > frame; 
    }
    public void Excute()
    {
        if (action != null) action();
    }
}
