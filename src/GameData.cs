/*
 * Holds the player's saved progress and settings in a serializable GameInfo record, reached
 * through a singleton that is created on first use. Load reads that record from a binary file in
 * Unity's persistent data path, using a binder that limits which types can be rebuilt, and then
 * requests remote settings that overwrite tuning constants. Save writes the record back, but only
 * after Load has run. Gameplay events such as finished games, purchases, visits, challenges and
 * resurrections update counters and pass counts on to hat challenges, and CheckNewHatUnlocked
 * turns completed challenges into unlocked hats. Gift, rate-prompt and coins-for-ads timers are
 * DateTime deadlines checked against the local clock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;


public class GameData
{
    /// <summary>
    /// Kept only in memory, outside GameInfo, so it starts false on every launch; challengePlayed,
    /// gameplaysBeforeShare and difficulty work the same way.
    /// </summary>
    bool logoShowed = false;
    [Serializable]
    class GameInfo
    {
        public int upgradeArmor = 0;
        public int upgradeHealth = 0;
        public int upgradeAim = 0;
        public int upgradeRainbow = 0;
        public int highScore = 0;
        public int coins = 0;
        [OptionalField]
        public int giftsTaken = 0;
        public int gamesPlayed = 0;
        public bool haveAds = true;
        public int gameplaysBeforeGift = 0;
        public bool soundOn = true;
        public bool needShowTutorial = true;
        public bool needShowRate = true;
        public int gameplaysBeforeShowRate = 20;
        /// <summary>
        /// A new record makes the first gift due 0.2 minutes, i.e. 12 seconds, after it is created.
        /// </summary>
        public DateTime nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(0.2));
        public DateTime lastShowGiftTime = DateTime.Now;
        public int currentSkin = 0;
        /// <summary>
        /// Skin 0 starts unlocked, which is why GetUnlockedSkinsCount subtracts one.
        /// </summary>
        public List<int> unlockedSkinsIDs = new List<int>() { 0 };
        public List<int> challengesCompleted = new List<int>();
        [OptionalField]
        public List<int> unlockedHats = new List<int>() { 0 };
        [OptionalField]
        public int currentHat = 0;
        [OptionalField]
        public int endlessGamesPlayed = 0;
        [OptionalField]
        public int challengeGamesPlayed = 0;
        [OptionalField]
        public int resurrectionCount = 0;
        [OptionalField]
        public List<DateTime> visitDates = new List<DateTime>();
        [OptionalField]
        public bool vibrationOn = true;
        [OptionalField]
        public DateTime nextCoinsForAdsTime = DateTime.Now;

        /// <summary>
        /// BinaryFormatter does not run field initializers, so this runs before stream values are
        /// applied: fields it assigns keep these defaults when older save data lacks them, and
        /// fields present in the stream overwrite them.
        /// </summary>
        [OnDeserializing]
        void SetDefaultValues(StreamingContext sc)
        {
            nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(0.2));
            gamesPlayed = 0;
            gameplaysBeforeGift = 0;
            lastShowGiftTime = DateTime.Now;
            currentSkin = 0;
            unlockedSkinsIDs = new List<int>() { 0 };
            challengesCompleted = new List<int>();
            haveAds = true;
            giftsTaken = 0;
            unlockedHats = new List<int>() { 0 };
            currentHat = 0;
            endlessGamesPlayed = 0;
            challengeGamesPlayed = 0;
            resurrectionCount = 0;
            visitDates = new List<DateTime>();
            vibrationOn = true;
            nextCoinsForAdsTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Deserialization can only produce the types listed here; any other name throws, which Load's
    /// inner catch logs while data keeps its previous value.
    /// </summary>
    class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(GameInfo).FullName)
                return typeof(GameInfo);
            // Prefix matching accepts the generic list name whatever assembly details follow the
            // element type.
            if (typeName.StartsWith("System.Collections.Generic.List`1[[System.Int32,"))
                return typeof(List<int>);
            if (typeName.StartsWith("System.Collections.Generic.List`1[[System.DateTime,"))
                return typeof(List<DateTime>);
            // Serialized lists carry their backing arrays, so the element arrays must resolve too.
            if (typeName == "System.Int32[]")
                return typeof(int[]);
            if (typeName == "System.DateTime[]")
                return typeof(DateTime[]);
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    /// <summary>
    /// Each non-null, not yet completed challenge receives the action; the meaning of data depends
    /// on the action, and callers pass running counts such as games played or upgrades bought.
    /// </summary>
    public void ReportHatChallengeAction(HatChallengeAction action, int data = 0) 
	{
        foreach (HatChallengeBase challenge in HatChallenges.GetInstance().all)
        { 
            if (challenge != null && !challenge.IsCompleted())
                challenge.ReportAction(action, data);
        }
    }

    /// <summary>
    /// The range check runs before the zero check, so an index past the end gives "coming soon" and
    /// index 0 gives an empty string.
    /// </summary>
    public string GetHatChallengeDesctiption(int number) 
	{
        if (number >= HatChallenges.GetInstance().all.Length)
            return "coming soon";
        if (number == 0)
            return string.Empty;
        return HatChallenges.GetInstance().all[number].GetDescription();
    }

    public string GetHatChallengeProgress(int number)
    {
        if (number == 0)
            return string.Empty;
        if (number >= HatChallenges.GetInstance().all.Length)
            return "coming soon";

        string progress = HatChallenges.GetInstance().all[number].GetProgressString();
        if (progress == string.Empty)
            return string.Empty;
        // Wraps non-empty progress in parentheses, so progress text p is shown as "(p)".
        return "(" + progress + ")";
    }

    /// <summary>
    /// Unlocks at most one hat per call: the first completed challenge whose hat is still locked.
    /// It returns true right after that, so callers must call again to pick up further hats.
    /// </summary>
    public bool CheckNewHatUnlocked(bool is_lose_state = false, float delay = 0)
    {
        for ( int i = 1; i < HatChallenges.GetInstance().all.Length; ++i ) {
            HatChallengeBase challenge = HatChallenges.GetInstance().all[i];
            if (challenge.IsCompleted() && !IsHatUnlocked(i)) {
                UnlockNewHat(i);
                if (is_lose_state) {
                    StatisticsManager.GetInstance().ReportGA("HatLevelBuy:HatID", i);
                    // In the lose state the unlock screen is pushed by a timer attached to the
                    // current top state after delay; the closure captures i, which keeps its value
                    // because the loop returns straight after.
                    DNStateManager.GetInstance().GetTopState().AddGameObject(new DNTimer(delegate () {
                        (DNStateManager.GetInstance().PushState("prefabs/states/unlocknewhatstate") as HatUnlockedState).SetNumber(i);
                    }, delay));
                }
                else {
                    StatisticsManager.GetInstance().ReportGA("HatShopBuy:HatID", i);
                    (DNStateManager.GetInstance().PushState("prefabs/states/unlocknewhatstate") as HatUnlockedState).SetNumber(i);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The Contains guard means the analytics event fires only on the first unlock of an id.
    /// </summary>
    private void UnlockNewHat(int id)
    {
        if (!data.unlockedHats.Contains(id)) {
            data.unlockedHats.Add(id);
            StatisticsManager.GetInstance().Report("unlock_hat", id);
        }
    }
    public bool IsHatUnlocked(int id)
    {
        return data.unlockedHats.Contains(id);
    }
    public void SetCurrentHat(int id)
    {
        data.currentHat = id;
    }
    public int GetHatsUnlocked() 
	{
        return data.unlockedHats.Count;
    }

    /// <summary>
    /// Session-only flag, set by OnPlayChallenge and never cleared in this class.
    /// </summary>
    bool challengePlayed = false;
    public bool ChallengePlayed()
    {
        return challengePlayed;
    }
    public void OnPlayChallenge() 
        { challengePlayed = true; }

    static GameData g_instance;
    GameInfo data = new GameInfo();
    string fileName;
    bool wasLoad = false;
    int gameplaysBeforeShare = 1;

    /// <summary>
    /// Creating the instance does not read the save file; Load must be called to fill data.
    /// </summary>
    public static GameData GetInstance() 
    {
        if(g_instance == null)
        {
           g_instance = new GameData();
        }
        return g_instance;
    }

    public bool IsLogoShowed() 
        { return logoShowed; }
    public void LogoShowed() 
        { logoShowed = true; }

    public int GetBestScore() 
        { return data.highScore; }

    /// <summary>
    /// Negative amounts spend coins, and the total is clamped at zero, e.g. 50 + (-80) gives 0.
    /// </summary>
    public void AddCoins(int amount) 
    {
        data.coins = data.coins + amount;
        if (data.coins < 0)
            data.coins = 0;
    }

    /// <summary>
    /// Any read failure leaves data unchanged (a fresh GameInfo on first use), and remote settings
    /// are requested in every case.
    /// </summary>
    public void Load()
	{
        try 
		{
            // Set first so Save works even when the file is missing or unreadable; Save then
            // writes the current in-memory data to the same path.
            wasLoad = true;
            fileName = Application.persistentDataPath + "/gibbets15.secret";
            if (File.Exists(fileName)) 
			{
                BinaryFormatter bf = new BinaryFormatter();
                // Only the reading side uses the binder; Save serializes without one.
                bf.Binder = new SaveDataBinder();
                FileStream file = File.Open(fileName, FileMode.Open);

                try 
                { 
                    data = (GameInfo)bf.Deserialize(file); 
                } catch(Exception) 
                {
                    Debug.LogError("data doesn't exist, load first");
                }

                file.Close();
            }
            else
                Debug.Log("gamedata file doesn't exist");
        } 
        catch(Exception e) 
        {
            Debug.LogError("Load error: " + e.Message);
        }

        // Runs after the try block, so remote settings load even when reading the file failed.
        LoadRemoteSettings();
    }
    public void Save()
	{
        // fileName is only assigned in Load, so saving earlier would have no path to write to.
        if (!wasLoad) 
            return;
        try 
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Create(fileName);
            // File.Create truncates any existing file, so each save replaces the whole record.
            bf.Serialize(file, data);
            file.Close();
        } 
        catch(Exception e) 
        {
            Debug.LogError("Save Error: " + e.Message);
        }
    }

    public bool IsHighscore(int score)
    {
        // A stored high score of 0 never counts as beaten, so the first scoring game is not
        // reported as a record; with highScore 100, a score of 120 returns true.
        return score > data.highScore && data.highScore != 0;
    }

    public bool OnEndEndlessGame(int score, int rounds)
    {
        StatisticsManager.GetInstance().GAEndEndlessRound(score);
        StatisticsManager.GetInstance().Report("event_end_game", score);

        // Evaluated before highScore is updated below; after Math.Max the comparison could never
        // be true.
        bool new_highscore = score > data.highScore && data.highScore != 0;
        // Both game modes count down the rate prompt, and NeedShowRate fires at zero or below.
        data.gameplaysBeforeShowRate--;
        data.highScore = Math.Max(score, data.highScore);
        data.gamesPlayed++;
        data.endlessGamesPlayed++;
        AchievementsManager.GetInstance().ReportScore(score);
        AchievementsManager.GetInstance().ReportAchievementAction(AchievementActions.CHANGE_SCORE, score);
        // Starts at 1, so the first endless game of a session brings it to 0 and makes
        // CanShowShare possible.
        gameplaysBeforeShare--;

        ReportHatChallengeAction(HatChallengeAction.endGameInEndlessMode, data.endlessGamesPlayed);
        return new_highscore;
    }
    public void OnEndChallengeGame(bool complete) 
    {
        // The completion flag is reported as 1 or 0.
        StatisticsManager.GetInstance().Report("event_end_challenge", !complete ? 0 : 1);
        data.gameplaysBeforeShowRate--;
        data.gamesPlayed++;
        data.challengeGamesPlayed++;

        ReportHatChallengeAction(HatChallengeAction.endGameInChallengeMode, data.challengeGamesPlayed);
    }

    public bool CanShowShare(int score) 
    {
        // Needs a score strictly above the minimum and the session countdown at or below zero;
        // OnShowShareOffer restarts the countdown.
        if (score > Constants.SHARE_MIN_SCORE && gameplaysBeforeShare <= 0)
            return true;
        return false;
    }
    public void OnShowShareOffer() 
        { gameplaysBeforeShare = Constants.ROUNDS_BETWEEN_SHARE; }

    public int GetGameplays()
        { return data.gamesPlayed; }
    public int GetEndlessGameplays() 
        { return data.endlessGamesPlayed; }
    /// <summary>
    /// True until any game of either mode has finished.
    /// </summary>
    public bool IsFirstSession() 
        { return data.challengeGamesPlayed == 0 && data.endlessGamesPlayed == 0; }
    public int GetChallengeGameplays()
        { return data.challengeGamesPlayed; }

    public int GetCoins()
        { return data.coins; }

    public void SetSound(bool sound_on) 
        { data.soundOn = sound_on; }
    public bool IsSoundOn() 
        { return data.soundOn; }

    public void SetVibration(bool vibration_on)
        { data.vibrationOn = vibration_on; }
    public bool IsVibrationOn()
        { return data.vibrationOn; }

    public void SetCurrentSkin(int skin_id) 
        { data.currentSkin = skin_id; }


    //Gift
    public bool NeedShowGift() 
    {
        // After an offer is shown, OnShowGift sets gameplaysBeforeGift to 2, and while that value
        // is positive offers are held back for 5 minutes from the last showing.
        if (data.gameplaysBeforeGift > 0) {
            if ((DateTime.Now - data.lastShowGiftTime).TotalMinutes < 5)
                return false;
        }
        // Also needs the gift deadline reached and at least two finished games.
        return (data.nextGiftTime - DateTime.Now).TotalSeconds <= 0 && data.gamesPlayed > 1;
    }
    public bool NeedShowRate() 
        { return data.gameplaysBeforeShowRate <= 0 && data.needShowRate; }
    /// <summary>
    /// After a prompt the next one waits 15 finished games, fewer than the initial 20.
    /// </summary>
    public void OnShowRate() 
        { data.gameplaysBeforeShowRate = 15; }
    public void OnRateClick() 
    {
        // Declining is permanent, and saving at once makes it persist even if the app closes
        // before the next Save.
        data.needShowRate = false;
        Save();
    }

    public int GetGiftsTaken() 
        { return data.giftsTaken; }

    public int GetGiftValue() 
    {
        if (data.giftsTaken == 0) return 200;
        // Random.Range with int arguments excludes the maximum and returns 0 or 1, so later gifts
        // are worth 80 or 100; the first gift is always 200.
        return (int)(80 + 0.1f * UnityEngine.Random.Range(0,2) * 200);
    }

    public void OnGiveGift() 
    {
        // Counted before scheduling: after the 1st gift the next comes in 5 minutes, after the 2nd
        // in 30 minutes, and after that every 6 hours.
        data.giftsTaken++;
        if (data.giftsTaken == 1) {
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(5));
        } else if (data.giftsTaken == 2) {
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(30));
        } else {
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromHours(6));
        }
    }

    public bool NeedShowTutorial()
        { return data.needShowTutorial; }
    public void SetNeedShowTutorial()
        { data.needShowTutorial = true; }
    public void OnTutorialShowed() 
        { data.needShowTutorial = false; }

    public void OnShowGift() 
    {
        // Starts the 5-minute hold-back that NeedShowGift applies.
        data.gameplaysBeforeGift = 2;
        data.lastShowGiftTime = DateTime.Now;
    }
    public TimeSpan GetGiftTime() 
    {
        TimeSpan time = data.nextGiftTime - DateTime.Now;
        // A deadline already passed gives zero, so a countdown never goes negative.
        if (time.TotalSeconds <= 0)
            return TimeSpan.Zero;
        return time;
    }

    public bool IsSkinUnlocked(int id) 
    {
        return data.unlockedSkinsIDs.Contains(id);
    }
    /// <summary>
    /// Fixed total; skin ids run 0 to 30.
    /// </summary>
    public int TotalSkinsCount() 
        { return 31; }
    public int GetUnlockedSkinsCount() 
    {
        // Leaves out the default skin 0, e.g. {0, 4, 7} gives 2.
        return data.unlockedSkinsIDs.Count - 1;
    }

    public void UnlockNewSkin(int skin_id)
    {
        data.unlockedSkinsIDs.Add(skin_id);
        // The reported count includes the default skin.
        AchievementsManager.GetInstance().ReportAchievementAction(AchievementActions.UNLOCK_CHARACTER, data.unlockedSkinsIDs.Count);

        StatisticsManager.GetInstance().Report("event_unlock_skin");
    }

    public int GetCurrentSkinID()
        { return data.currentSkin; }
    public int GetCurrentHatID() 
        { return data.currentHat; }

    public bool IsCurrentSkinInFirstHalf() 
    {
        // Integer division gives 15, so skin ids 0 to 14 are in the first half.
        return data.currentSkin < TotalSkinsCount() / 2;
    }
    public bool IsCurrentHatInFirstHalf()
    {
        // Same split for hats, based on the length of the Hats list.
        return data.currentHat < Hats.instance.hats.Length / 2;
    }

    public int GetRandomSkinID() 
    {
        List<int> locked_skins = new List<int>();
        int total_skins = TotalSkinsCount();
        // Collects every locked id so the pick is uniform among them.
        for(int i=0; i<total_skins; ++i) {
            if (!IsSkinUnlocked(i))
                locked_skins.Add(i);
        }
        if (locked_skins.Count > 0)
            return Utils.AnyOf<int>(locked_skins);
        // -1 means every skin is unlocked; HasLockedSkins relies on this and rebuilds the list on
        // each call.
        return -1;
    }
    public bool HasLockedSkins()
        { return GetRandomSkinID() != -1; }

    public int GetChallengesCompleted() 
        { return data.challengesCompleted.Count; }

    public void CompleteChallenge(int challenge_id)
    {
        // Analytics fire on every completion, including repeats.
        StatisticsManager.GetInstance().Report("event_complete_challenge", challenge_id);
        StatisticsManager.GetInstance().GACompleteChallengeRound(challenge_id);

        // Only a first completion is stored and passed to hat challenges, with the new distinct
        // count.
        if (!data.challengesCompleted.Contains(challenge_id)) {
            data.challengesCompleted.Add(challenge_id);
            ReportHatChallengeAction(HatChallengeAction.completeChallenge, GetChallengesCompleted());
        }
    }
    public bool IsChallengeCompleted(int challenge_id) 
    {
        return data.challengesCompleted.Contains(challenge_id);
    }


    //Сложность
    int difficulty = 0;

    void LoadRemoteSettings() 
    {
        // The handler runs when the update arrives, not during this call.
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler( RemoteSettingsUpdated );
        RemoteSettings.ForceUpdate();
    }

    public int GetResurrectionsCount() 
        { return data.resurrectionCount; }

    void RemoteSettingsUpdated() 
    {
        // The difficulty key defaults to 0; the other keys default to the current constant, so a
        // missing key keeps its existing value.
        difficulty = RemoteSettings.GetInt("difficulty", 0);
        
        Constants.INTERSTITIALS_FREQUENCY = RemoteSettings.GetInt("INTERSTITIALS_FREQUENCY", Constants.INTERSTITIALS_FREQUENCY);
        Constants.ROUNDS_BETWEEN_RESURRECTIONS = RemoteSettings.GetInt("ROUNDS_BETWEEN_RESURRECTIONS", Constants.ROUNDS_BETWEEN_RESURRECTIONS);
        Constants.SCORE_TO_OFFER_RESURRECTION = RemoteSettings.GetInt("SCORE_TO_OFFER_RESURRECTION", Constants.SCORE_TO_OFFER_RESURRECTION);
        Constants.ADS_REWARD_AMOUNT = RemoteSettings.GetInt("ADS_REWARD_AMOUNT", Constants.ADS_REWARD_AMOUNT);
        Constants.HAS_BOTTOM_BANNER = RemoteSettings.GetBool("HAS_BOTTOM_BANNER", Constants.HAS_BOTTOM_BANNER);
        Constants.IS_CONTINUE_FOR_STARS = RemoteSettings.GetBool("IS_CONTINUE_FOR_STARS", Constants.IS_CONTINUE_FOR_STARS);
        Constants.CONTINUE_FOR_STARS_COST = RemoteSettings.GetInt("CONTINUE_FOR_STARS_COST", Constants.CONTINUE_FOR_STARS_COST);

        // Called after every constant is written.
        AdsManger.GetInstance().OnLoadRemoteSettings();
    }

    public bool IsChallengeLocked(int num) 
    {
        // No challenge is ever locked.
        return false;
    }

    //Upgrades
    int[] upgradePrices = new int[] { 200, 500, 900, 1500 };

    public int GetNextArmorUpgradePrice() 
    {
        // Levels 0 to 3 index 200, 500, 900 and 1500; level 4 returns -1 as "maxed". Aim, health
        // and rainbow use the same table.
        if (data.upgradeArmor >= upgradePrices.Length)
            return -1;
        return upgradePrices[data.upgradeArmor];
    }
    public void BuyArmorUpgrade() 
    {
        // The caller must first check the price is non-negative and affordable, since coins are
        // not clamped here; the other Buy methods work the same way.
        data.coins -= GetNextArmorUpgradePrice();
        data.upgradeArmor++;

        StatisticsManager.GetInstance().Report("event_buy_armor_upgrade", data.upgradeArmor);
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
    }
    public int GetArmorUpgradeLevel() 
        { return data.upgradeArmor; }
    public float GetArmorCoeff() 
    {
        float[] armor_levels = new float[] { 1, 0.94f, 0.88f, 0.82f, 0.76f };
        // Indexed directly by level 0 to 4, going down 6% per level to 0.76.
        return armor_levels[data.upgradeArmor];
    }

    public int GetNextAimUpgradePrice() 
    {
        if (data.upgradeAim >= upgradePrices.Length)
            return -1;
        return upgradePrices[data.upgradeAim];
    }
    public void BuyAimUpgrade() 
    {
        data.coins -= GetNextAimUpgradePrice();
        data.upgradeAim++;

        StatisticsManager.GetInstance().Report("event_buy_aim_upgrade", data.upgradeAim);
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
    }
    public int GetAimUpgradeLevel()
        { return data.upgradeAim; }

    public int GetNextHealthUpgradePrice() 
    {
        if (data.upgradeHealth >= upgradePrices.Length)
            return -1;
        return upgradePrices[data.upgradeHealth];
    }

    public void BuyHealthUpgrade() 
    {
        data.coins -= GetNextHealthUpgradePrice();
        data.upgradeHealth++;
        StatisticsManager.GetInstance().Report("event_buy_health_upgrade", data.upgradeHealth);
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
    }
    public int GetHealthUpgradeLevel() 
        { return data.upgradeHealth; }
    public float GetHealthCoeff()
    {
        float[] health_levels = new float[] { 1, 1.05f, 1.1f, 1.15f, 1.2f };
        // Level 0 to 4 maps to 1.0 up to 1.2 in 5% steps.
        return health_levels[data.upgradeHealth];
    }

    public int GetNextRainbowUpgradePrice() 
    {
        if (data.upgradeRainbow >= upgradePrices.Length)
            return -1;
        return upgradePrices[data.upgradeRainbow];
    }

    public void BuyRainbowUpgrade()
    {
        data.coins -= GetNextRainbowUpgradePrice();
        data.upgradeRainbow++;
        StatisticsManager.GetInstance().Report("event_buy_star_upgrade", data.upgradeRainbow);
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
    }

    public void BuyRessurect(int cost)
    {
        // Unlike AddCoins, no clamp at zero.
        data.coins -= cost;
    }

    public int GetRainbowUpgradeLevel() 
        { return data.upgradeRainbow; }
    public float GetRainbowUpgradeCoeff() 
    {
        float[] rainbow_levels = new float[] { 1, 1.10f, 1.20f, 1.30f, 1.4f };
        // The index is clamped, so any stored level outside 0 to 4 still reads a valid entry.
        return rainbow_levels[Mathf.Clamp(data.upgradeRainbow, 0, rainbow_levels.Length - 1)];
    }

    /// <summary>
    /// Gives a fresh record with its field initializers; nothing is written until Save is called.
    /// </summary>
    public void ResetAllData() 
        { data = new GameInfo(); }

    bool CanAfford(int price)
    {
        // Excluding negative prices stops the -1 "maxed" value from counting as affordable.
        return price >= 0 && data.coins >= price;
    }

    public bool HasUpgradeToUnlock() 
    {
        return CanAfford(GetNextArmorUpgradePrice()) || 
                CanAfford(GetNextAimUpgradePrice()) || 
                CanAfford(GetNextHealthUpgradePrice()) || 
                CanAfford(GetNextRainbowUpgradePrice());
    }

    public void RemoveAds()
    {
        // Saved immediately so the purchase persists.
        data.haveAds = false;
        AdsManger.GetInstance().RemoveAds();
        Save();
    }
    
    public int GetNextUncompletedChallengeNumber(int challenge_num) 
    {
        // The challenge count comes from a new Challenges instance.
        int challenges_count = (new Challenges()).all.Length;
        // Starts at challenge_num itself and returns -1 when it and every later challenge are
        // completed.
        for (int i=challenge_num; i< challenges_count; ++i) {
            if (!IsChallengeCompleted(i))
                return i;
        }
        return -1;
    }

    public int GetChallengesPlayed() 
    {
        return data.challengeGamesPlayed;
    }
    public int GetUpgradesPurchased() 
    {
        // Sum of the four upgrade levels, from 0 to 16.
        return data.upgradeAim + data.upgradeArmor + data.upgradeHealth + data.upgradeRainbow;
    }
    public bool HaveAds() 
    {
        return data.haveAds;
    }

    public void OnResurrect() 
    {
        data.resurrectionCount++;
        ReportHatChallengeAction(HatChallengeAction.resurrect, data.resurrectionCount);
    }

    public void OnVisitGame()
    {
        // Appends on every visit; the streak is then measured from this newest entry.
        data.visitDates.Add(DateTime.Now);
        ReportHatChallengeAction(HatChallengeAction.returnInDays, CalcPlayDaysInARow());
    }

    public int CalcPlayDaysInARow() 
    {
        if(data.visitDates.Count < 2)
            return 0;
        int cnt = 0; 
        DateTime current = DateTime.Now;
        // Starts one before the last entry, which is the visit just added by OnVisitGame.
        for (int i= data.visitDates.Count-2; i>=0; --i) {
            TimeSpan delta = current - data.visitDates[i];
            // Visits less than a day apart are skipped. Each gap of 1 to <2 days counts one day
            // and moves the reference back. A larger gap ends the streak. For example visits at
            // now-30h and now-50h give 1, as the second is under a day before the first.
            if (delta.Days == 0)
                continue;
            if (delta.Days == 1) {
                current = data.visitDates[i];
                cnt += 1;
            } else {
                break;
            }
        }
        return cnt;
    }

    public bool NeedShowTimer() {
        // True while the coins-for-ads cooldown is running, once at least two games have finished.
        return GetNextCoinsForAdsTimeDelta().TotalMilliseconds > 0 && data.gamesPlayed > 1;
    }

    public void OnGiveCoinsForAds() {
        // Starts a 120-minute cooldown.
        data.nextCoinsForAdsTime = DateTime.Now.Add(TimeSpan.FromMinutes(120));
    }

    public TimeSpan GetNextCoinsForAdsTimeDelta() {
        TimeSpan delta = data.nextCoinsForAdsTime - DateTime.Now;
        // Gives zero once the cooldown has passed.
        if (delta.TotalSeconds <= 0)
            return TimeSpan.Zero;
        return delta;
    }
}
