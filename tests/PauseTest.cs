/*
 * Pausing sets the time scale to 0 and shows the pause controls, and the hero stays still until
 * Play is pressed. The sound buttons then mute and restore the effects and music volumes and their
 * saved flags.
 */
using UnityEngine;
using Xunit;

public class PauseTest : Play
{
    [Fact]
    public void PauseFreezesPlayUntilPlayAndSoundAndMusicToggle()
    {
        Launch();
        Click("GamePause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("BtnPlay").activeSelf && Find("TextPause").activeSelf && Find("SoundPanel").activeSelf);
        Assert.False(Find("BtnPause").activeSelf);
        Vector3 at = Hero.transform.position;
        Wait(1f);
        Assert.Equal(at.y, Hero.transform.position.y);
        Click("GamePlay");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("SoundPanel").activeSelf);
        // One frame after Play the hero has moved again, so time is running.
        Wait(F);
        Assert.NotEqual(at.y, Hero.transform.position.y);

        Click("SFXOFF");
        Click("BGMOFF");
        Assert.Equal(0f, AudioManager.Instance().AudioVolume);
        Assert.Equal(0f, AudioMain.Instance().AudioVolume);
        Assert.True(Find("SoundOff").activeSelf && Find("BgmOff").activeSelf);
        Assert.False(GameData.Instance().buttonSFX || GameData.Instance().buttonBGM);
        // With effects off, playing a clip must add nothing to the screen log.
        string before = Screen;
        AudioManager.Instance().PlaySFX(new AudioClip("quiet", 0.1f));
        Assert.Equal(before, Screen);
        Click("SFXON");
        Click("BGMON");
        Assert.Equal(0.9f, AudioManager.Instance().AudioVolume);
        Assert.Equal(0.5f, AudioMain.Instance().AudioVolume);
    }
}
