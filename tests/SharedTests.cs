/*
 * Covers helpers shared by the scenes: background music, audio and effect spawning, adverts and
 * rewards, and saved rank levels. The audio and effect tests build bare nodes with Kit and set
 * their clip and prefab fields before calling them. The rank tests call Host.Reset directly
 * instead of loading a scene, then write PlayerPrefs themselves.
 */
using EngineHost;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Game;

public class SharedTests
{
    [Fact]
    public void MusicLoopsARandomClipPausesAndResumesAndAudioControllersPlayTheirClips()
    {
        Start("MyCirclePool");
        MusicBgManager music = Get<MusicBgManager>("MusicBgManager");
        // The playing clip must be one of the manager's clips, set to loop.
        Assert.Contains(music.audioSource.clip, music.clips);
        Assert.True(music.audioSource.loop && music.audioSource.isPlaying);
        music.pauseMusic();
        Assert.False(music.audioSource.isPlaying);
        music.resumeMusic();
        Assert.True(music.audioSource.isPlaying);

        MyAudioController audio = Kit.Node("Audio", null, 1, 2, 3).Add<MyAudioController>()
            .Set("fallWaterAudio", new AudioClip("FallWater")).Set("ballBounceNormalAudio", new AudioClip("Bounce"));
        // The fall-water sound must play at the origin with volume 0.8, while the bounce plays at
        // the node's position (1, 2, 3) with volume 1.
        Assert.Contains("[audio] FallWater at (0.0, 0.0, 0.0) volume 0.8", Output(audio.PlayFallWater));
        Assert.Contains("[audio] Bounce at (1.0, 2.0, 3.0) volume 1", Output(audio.PlayBounceNormal));
    }

    [Fact]
    public void EffectHelpersSpawnTheirPrefabAtThePosition()
    {
        Start("MyWindRider");
        VfxHelper vfx = Kit.Node("Vfx").Add<VfxHelper>()
            .Set("smokeJumpParticle", Host.AsPrefab(Kit.Node("Smoke", null, 0, 0.5f, 0))).Set("boxExplosionParticle", Host.AsPrefab(Kit.Node("Box", null, 0, 0.5f, 0)));
        vfx.PlayJumpSmoke(new Vector3(2, 1, 3));
        vfx.PlayBoxDestory(new Vector3(2, 1, 3));
        Transform smoke = Obj("Smoke(Clone)").transform;
        // Both prefabs are made with a y of 0.5, but only the smoke keeps that offset on spawn (1
        // + 0.5 = 1.5) and is scaled to 0.8.
        Assert.Equal((new Vector3(2, 1.5f, 3), 0.8f), (smoke.position, smoke.localScale.x));
        Assert.Equal(new Vector3(2, 1, 3), Obj("Box(Clone)").transform.position);

        Get<WindFXHelper>("WindFXHelper").PlayCrossRingEffect(new Vector3(1, 2, 3));
        Transform confetti = Obj("WindFXHelper").transform.GetChild(0);
        Assert.Equal(new Vector3(1, 2, 3), confetti.position);
        Assert.True(confetti.GetComponent<ParticleSystem>().isPlaying);
        Host.Wait(4.1f);
        // The confetti spawned under the helper must be gone after 4.1 s.
        Assert.Equal(0, Count("WindFXHelper"));
    }

    [Fact]
    public void AdsHelperInitialisesShowsAReadyAdvertAndRaisesTheRewardOfItsType()
    {
        Start("MyCirclePool");
        Assert.True(Advertisement.isInitialized);
        MyAdsHelper ads = MyAdsHelper.instance;
        // With no advert ready, the default advert call must print nothing about showing.
        Assert.DoesNotContain("show", Output(ads.ShowDefaultAd));
        Advertisement.ready = true;
        Assert.Contains("[ads] show default advert", Output(ads.ShowDefaultAd));
        int money = 0, more = 0;
        ads.RewardAdsMoneyEvent += () => money++;
        ads.RewardAdsContinueEvent += () => more++;
        ads.ShowRewardedAd(MyAdsHelper.AdsRewardType.Money);
        // Each reward type must raise only its own event, once.
        Assert.Equal((1, 0), (money, more));
        ads.ShowRewardedAd(MyAdsHelper.AdsRewardType.Continue);
        Assert.Equal((1, 1), (money, more));
    }

    [Fact]
    public void RankLevelComesFromTheSavedTotalAndFirstPlayIsTrueOnce()
    {
        Host.Reset();
        PlayerPrefs.SetInt(Constants.PREF_RANK_VALUE, 130);
        // A saved total of 130 must give rank level 5 with bounds 30 and 100.
        Assert.Equal(new[] { 5, 30, 100 }, Constants.GetRankLevel());
        // The first call returns true and later calls return false.
        Assert.True(Constants.IsFirstPlay());
        Assert.False(Constants.IsFirstPlay());
    }

    [Fact]
    public void RankLevelAtTheFirstRowAndAtTheCap()
    {
        Host.Reset();
        PlayerPrefs.SetInt(Constants.PREF_RANK_VALUE, 5);
        Assert.Equal(new[] { 1, 5, 10 }, Constants.GetRankLevel());
        PlayerPrefs.SetInt(Constants.PREF_RANK_VALUE, 10000);
        // A total of 10000 is capped at level 20 with both bounds at 1000.
        Assert.Equal(new[] { 20, 1000, 1000 }, Constants.GetRankLevel());
    }
}
