using UnityEngine;
using Xunit;

// SoundManager on the start's scene: the player's sound options, the menu track and a button's sound effect.
public class SoundTests : ServerScene
{
	[Fact]
	public void SavedOptionsSetTheVolumesAndAButtonPlaysItsSoundEffect()
	{
		UserModel.myUser.optionBgmOff = 1;
		GameObject button = new GameObject("Button");
		button.AddComponent<ButtonAction>();
		bool clicked = false;
		GameView.UpdateButtonAction(button, () => clicked = true, GameAudioController.eAudioClipType.SystemButton);
		// Start: SoundManager takes the saved options, the button binds its click
		Engine.Step();
		SoundManager sound = SoundManager.Instance;
		sound.AddBgmClip(new AudioClip { name = "bgm_" + GameValue.bgmMenu });
		sound.AddSeClip(new AudioClip { name = "se_" + GameAudioController.eAudioClipType.SystemButton });
		GameCore.instance.PlayBGM(GameValue.bgmMenu);
		UICamera.Notify(button, "OnClick", null);

		// BGM off: its source (the first) plays the menu track at volume 0; SE on: the click's sound at full volume
		AudioSource[] sources = sound.GetComponents<AudioSource>();
		Assert.Equal("bgm_15", sources[0].clip.name);
		Assert.True(sources[0].isPlaying);
		Assert.Equal(0f, sources[0].volume);
		Assert.True(clicked);
		Assert.Equal("se_1", sources[1].clip.name);
		Assert.True(sources[1].isPlaying);
		Assert.Equal(1f, sources[1].volume);
		// a track with no download entry plays nothing and leaves the menu track on
		sound.PlayBGM(16);
		Assert.Equal("bgm_15", sources[0].clip.name);
		Assert.True(sound.IsPlayingBGM());
	}
}
