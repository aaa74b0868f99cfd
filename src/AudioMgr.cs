/*
 * Plays a sound effect by id at a world position, only when RefData.MusicTable contains that id.
 */
using UnityEngine;

public class AudioMgr
{
    public static void PlayAfx( int afxId , Vector3 pos )
    {
        if (RefData.MusicTable.ContainsKey( afxId ))
        {
            RefData.MusicTable.MusicsByKey(afxId);
            ManagerExtension.PlaySound(SoundManager.instance, afxId, pos);
        }
    }
}
