/*
 * Switches background music between themes by rebuilding the shared AudioManager playlist. Each
 * method first clears the playlist, then queues that theme's loops in play order, then sets the
 * music delay to 0.5. Clearing first keeps loops from a previous theme out of the new one.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    internal void PlayMusic_Theme1_Instrumental()
    {
        AudioManager.MusicClearPlaylist();
        AudioManager.MusicAddToPlaylist(MusicType.Theme1_Instrumental_Loop1);
        AudioManager.MusicAddToPlaylist(MusicType.Theme1_Instrumental_Loop2);
        AudioManager.MusicSetDelay(0.5f);
    }

    internal void PlayMusic_Theme1()
    {
        AudioManager.MusicClearPlaylist();
        // Vocal loops alternate with the second instrumental loop, so the queue runs vocals 1,
        // instrumental 2, vocals 2, instrumental 2.
        AudioManager.MusicAddToPlaylist(MusicType.Theme1_Vocals_Loop1);
        AudioManager.MusicAddToPlaylist(MusicType.Theme1_Instrumental_Loop2);
        AudioManager.MusicAddToPlaylist(MusicType.Theme1_Vocals_Loop2);
        AudioManager.MusicAddToPlaylist(MusicType.Theme1_Instrumental_Loop2);
        AudioManager.MusicSetDelay(0.5f);
    }

    internal void PlayMusic_Theme2()
    {
        AudioManager.MusicClearPlaylist();
        AudioManager.MusicAddToPlaylist(MusicType.Theme2_Loop1);
        AudioManager.MusicAddToPlaylist(MusicType.Theme2_Loop2);
        AudioManager.MusicSetDelay(0.5f);
    }

    internal void PlayMusic_Theme3()
    {
        AudioManager.MusicClearPlaylist();
        AudioManager.MusicAddToPlaylist(MusicType.Theme3_Loop1);
        AudioManager.MusicAddToPlaylist(MusicType.Theme3_Loop2);
        AudioManager.MusicSetDelay(0.5f);
    }

    internal void PlayMusic_Theme4()
    {
        AudioManager.MusicClearPlaylist();
        AudioManager.MusicAddToPlaylist(MusicType.Theme4_Loop1);
        AudioManager.MusicAddToPlaylist(MusicType.Theme4_Loop2);
        AudioManager.MusicSetDelay(0.5f);
    }
}
