// The startup chain of config tables (GameInit): each table that loads starts the next, and a table with a bad row
// (a repeated id, which its parser's Dictionary.Add refuses) throws before its broadcast, so the chain stops there.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigChainTests
{
    [Fact]
    public void RepeatedIdInAlbumTableStopsTheChainAtThatTable()
    {
        // A copy of the game's tables where the album table repeats album 1.
        string assets = Path.Combine(Path.GetTempPath(), "config-chain-" + Guid.NewGuid().ToString("N"));
        string data = Path.Combine(assets, "Resources", "Data");
        Directory.CreateDirectory(data);
        foreach (string file in Directory.GetFiles(Path.Combine(GameScene.FindAssets(), "Resources", "Data")))
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
        File.AppendAllText(Path.Combine(data, "AlbumConfig.txt"), "1,9\n");
        string save = Path.Combine(assets, "save");
        Directory.CreateDirectory(save);
        TestGame.ResetStatics();
        EngineHost.Init(assets, save);

        List<string> loaded = new List<string>();
        bool allLoaded = false;
        Callback<object> onConfigComplete = config => loaded.Add(config.GetType().Name);
        Callback onAllConfig = () => allLoaded = true;
        Messenger.AddListener<object>(onConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
        Messenger.AddListener(onAllConfig, SystemEventType.EN_ALLCONFIG_RESCOURSE_COMPLETE);
        GameInit gameInit = new GameInit();
        try
        {
            // What the loading panel's start callback does.
            Assert.Throws<ArgumentException>(() => ISingleton<SceneConfig>.Instance().LoadResource());
        }
        finally
        {
            gameInit.RemoveListener();
            Messenger.RemoveListener<object>(onConfigComplete, SystemEventType.EN_CONFIG_COMPLETE);
            Messenger.RemoveListener(onAllConfig, SystemEventType.EN_ALLCONFIG_RESCOURSE_COMPLETE);
        }

        Assert.Equal(new List<string> {
            "SceneConfig", "EnemyConfig", "GoodsConfig", "NatureConfig", "EffectConfig", "HeroConfig",
            "HeroAbilityConfigMgr", "SelectHeroConfigMgr", "SelectLevelConfigMgr", "SoundConfig", "BuyDiamondConfigMgr",
            "BuyPowerConfigMgr", "LoginRewardConfigMgr", "AchievementConfigMgr", "InstanceConfigMgr", "PathConfigMgr",
            "DropOutConfigMgr" }, loaded);
        Assert.False(allLoaded);
    }
}
