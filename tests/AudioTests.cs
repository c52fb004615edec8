using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static BossTests;

/// <summary>Sounds by type, volume, themes as gapless playlists that go on from level to level.</summary>
public class AudioTests : GameTest
{
    [Fact]
    public void SoundsPlayByTypeAtTheStoredVolume()
    {
        PlayerPrefs.SetFloat(AudioManager.PREFS_VOLUME_MUSIC, 0.4f);
        AudioManager manager = Audio();
        AudioSource[] music = manager.GetComponentInChildren<MusicPlayer>().GetComponents<AudioSource>();
        Assert.All(music, s => Assert.Equal(0.4f, s.volume));

        AudioManager.PlayAudio(SoundType.Game_GameOver);
        AudioManager.PlayAudio(SoundType.None);
        Assert.Equal(new[] { "Game_GameOver" }, PlayedSounds());
        AudioManager.PlayAudioRandomPitch(SoundType.Game_BossJump, 0.75f, 1.25f);
        AudioSource pitched = manager.GetComponentsInChildren<AudioSource>().Single(s => s.gameObject.name == "Game_BossJump");
        Assert.InRange(pitched.pitch, 0.75f, 1.25f);
        Assert.Equal("Game_BossJump", pitched.PlayedOneShots.Single().name);

        // The options slider's value is clamped, applied to the music and kept.
        AudioManager.SetVolumeMusic(1.4f);
        Assert.All(music, s => Assert.Equal(1f, s.volume));
        Assert.Equal(1f, PlayerPrefs.GetFloat(AudioManager.PREFS_VOLUME_MUSIC));

        // The copy in the next scene's prefab gives way to the first.
        Audio();
        Engine.Frame(0.1f);
        Assert.Same(manager, AudioManager.Instance);
    }

    [Fact]
    public void AreaThemePlaysGaplessAndGoesOnInTheNextLevel()
    {
        MusicPlayer player = Audio().GetComponentInChildren<MusicPlayer>();
        player.audioContainer.MusicTrackDictionary[MusicType.Theme3_Loop1].Audio.length = 3;
        player.audioContainer.MusicTrackDictionary[MusicType.Theme3_Loop2].Audio.length = 5;
        AudioSource[] sources = player.GetComponents<AudioSource>();
        float Played(string clip) => sources.Where(s => s.clip != null && s.clip.name == clip).Max(s => s.time);

        // The first level of area 3 starts its theme after the start delay.
        BeforeAwake += gsm => Blueprint.AreaNumber = 3;
        BuildScene(Group);
        Engine.Frame(0.1f);
        Assert.Equal(new[] { MusicType.Theme3_Loop1, MusicType.Theme3_Loop2 }, player.playlist);
        Assert.True(Engine.RunUntil(() => sources.Any(s => s.time > 0), 20));
        double start = AudioSettings.dspTime - Played("Theme3_Loop1");

        // The second loop follows the 3 s first one without a gap.
        Engine.RunUntil(() => AudioSettings.dspTime >= start + 4, 100);
        Assert.InRange(Played("Theme3_Loop2"), 0.85f, 1.15f);

        // The next level of the area resumes the playlist where it is instead of restarting it.
        SceneManager.LoadScene("Scene");
        Engine.Frame(0.1f);
        new GameObject("GameSaveManager").AddComponent<GameSaveManager>().SetDebugData(0, 1);
        BuildScene(Group);
        Engine.RunUntil(() => AudioSettings.dspTime >= start + 7, 100);
        Assert.Equal(1, player.playlistIndex);
        Assert.InRange(sources.Single(s => s.time > 0).time, 3.85f, 4.15f);
        Assert.Equal("Theme3_Loop2", sources.Single(s => s.time > 0).clip.name);

        // Tearing the audio down stops the playing track and the one scheduled after it.
        Assert.All(sources, s => Assert.True(s.isPlaying));
        Object.Destroy(AudioManager.Instance.gameObject);
        Engine.Frame(0.1f);
        Assert.All(sources, s => Assert.False(s.isPlaying));
    }
}
