/*
 * Declares sbyte-backed enumerations for guide steps, activity kinds, player attributes,
 * prepositive entries, qualities, search shapes, season rank rewards, skill cards, skill triggers,
 * skill kinds, value sources, trajectories, weapons, maps, plants, races and tool classes. Every
 * enum gives zero to a None or NONE member, so a field of any of these types that is never
 * assigned reads as that member. The types hold only named constants, with no methods or shared
 * state.
 */
namespace RefData
{
    // 章节，引导id(id控制顺序)
    public enum EnumOperationGuideStepType:sbyte
    {
        /// <summary>
        /// Values run from 0 to 105 with no gaps; because the backing type is sbyte, a new member
        /// can go no higher than 127, and a larger constant fails to compile.
        /// </summary>
        None=0,
        /// <summary>
        /// A chapter member is followed by its _Step_NN members, where the suffix counts within the
        /// chapter while the value counts across the whole list.
        /// </summary>
        LookForMessionPosition =1,
        LookForMessionPosition_Step_01=2,
        FirstTimeInAchievementWnd=3,
        FirstTimeInAchievementWnd_Step_01=4,
        FirstTimeInAchievementWnd_Step_02=5,
        ArmFirstNewWeapon=6,
        ArmFirstNewWeapon_Step_01=7,
        ArmFirstNewWeapon_Step_02=8,
        ArmFirstNewWeapon_Step_03=9,
        ArmFirstNewWeapon_Step_04=10,
        GetFirstIdlePlayingModeReward=11,
        GetFirstIdlePlayingModeReward_Step_01=12,
        GetFirstIdlePlayingModeReward_Step_02=13,
        FirstTimeCraftEquipment=14,
        FirstTimeCraftEquipment_Step_01=15,
        FirstTimeCraftEquipment_Step_02=16,
        FirstTimeForgeEquipment=17,
        FirstTimeForgeEquipment_Step_01=18,
        FirstTimeDraw=19,
        FirstTimeDraw_Step_01=20,
        ArmFirstNewUltimateCard=21,
        ArmFirstNewUltimateCard_Step_01=22,
        ArmFirstNewUltimateCard_Step_02=23,
        ArmFirstNewUltimateCard_Step_03=24,
        FirstTimeAdvancedCraftEquipment=25,
        FirstTimeAdvancedCraftEquipment_Step_01=26,
        FirstTimeSalvageEquipment=27,
        FirstTimeSalvageEquipment_Step_01=28,
        FirstTimeFortuneDraw=29,
        FirstTimeFortuneDraw_Step_01=30,
        FirstTimeTaskGuideShow=31,
        FirstTimeTaskGuideShow_Step_01=32,
        EquipUpgrade=33,
        EquipUpgrade_Step_01=34,
        EquipUpgrade_Step_02=35,
        EquipUpgrade_Step_03=36,
        EquipUpgrade_Step_04=37,
        AllianceGuide=38,
        AllianceGuide_Step_01=39,
        EquipStarUpgrade=40,
        EquipStarUpgrade_Step_01=41,
        EquipInherit=42,
        EquipInherit_Step_01=43,
        TowerDefence=44,
        TowerDefence_Step_01=45,
        TowerDefence_Step_02=46,
        TowerDefence_Step_03=47,
        TowerWin=48,
        TowerWin_Step_01=49,
        NightmareDifficulty=50,
        NightmareDifficulty_Step_01=51,
        NightmareDifficulty_Step_02=52,
        NightmareDifficulty_Step_03=53,
        MysteryStoreWnd=54,
        MysteryStoreWnd_Step_01=55,
        /// <summary>
        /// Steps added for chapters listed above take the next free value here, so one chapter's
        /// steps need not form one contiguous range: EquipUpgrade covers 33 to 37 and then 56,
        /// ArmFirstNewWeapon 6 to 10 and then 57.
        /// </summary>
        EquipUpgrade_Step_05=56,
        ArmFirstNewWeapon_Step_05=57,
        EquipStarUpgrade_Step_02=58,
        EquipStarUpgrade_Step_03=59,
        EquipStarUpgrade_Step_04=60,
        TowerDefence_Step_04=61,
        FirstPassMapOne=62,
        FirstPassMapOne_Step_01=63,
        FirstPassMapOne_Step_02=64,
        FirstEquipClothes=65,
        FirstEquipClothes_Step_01=66,
        FirstEquipClothes_Step_02=67,
        FirstEquipClothes_Step_03=68,
        EquipreSonance=69,
        EquipreSonance_Step_01=70,
        EquipreSonance_Step_02=71,
        CardUpgrade=72,
        CardUpgrade_Step_01=73,
        CardUpgrade_Step_02=74,
        CardUpgrade_Step_03=75,
        FastIdle=76,
        FastIdle_Step_01=77,
        FastIdle_Step_02=78,
        /// <summary>
        /// EquipStarUpgrade is spread over 40 to 41, 58 to 60 and 96 to 98.
        /// </summary>
        EquipHeadForging=79,
        EquipHeadForging_Step_01=80,
        EquipHeadForging_Step_02=81,
        EquipHeadForging_Step_03=82,
        EquipHeadForging_Step_04=83,
        MainCityIdle=84,
        MainCityIdle_Step_01=85,
        CardUpgradeThree=86,
        CardUpgradeThree_Step_01=87,
        CardUpgradeThree_Step_02=88,
        CardUpgradeThree_Step_03=89,
        FirstImprintCardSelect=90,
        FirstImprintCardSelect_Step_01=91,
        SecondImprintCardSelect=92,
        SecondImprintCardSelect_Step_01=93,
        ThirdImprintCardSelect=94,
        ThirdImprintCardSelect_Step_01=95,
        EquipStarUpgrade_Step_05=96,
        EquipStarUpgrade_Step_06=97,
        EquipStarUpgrade_Step_07=98,
        GuideLevelUp=99,
        GuideLevelUp_Step_01=100,
        GuideLevelUp1_Step_01=101,
        GuideLevelUp1=102,
        TowerSeletedMap=103,
        TowerSeletedMap_Step_01=104,
        TowerSeletedMap_Step_02=105,
    }

    //活动类型
    public enum EnumPhpActivityType:sbyte
    {
        /// <summary>
        /// Season and Monopoly take 1 and 2; the Week-prefixed members fill 3 to 13, and
        /// WeekMonopoly is a separate value from Monopoly.
        /// </summary>
        None=0,
        Season=1,
        Monopoly=2,
        WeekSeniorForge=3,
        WeekOccupationDraw=4,
        WeekMonopoly=5,
        WeekLoginPrize=6,
        WeekMysteryStore=7,
        WeekExchange=8,
        WeekFeedback=9,
        WeekGiftPack=10,
        WeekDailyTaskDrop=11,
        WeekLevelLootDrop=12,
        WeekDailyGiftPackDrop=13,
    }

    //玩家属性
    public enum EnumPlayerAttribute:sbyte
    {
        None=0,
        /// <summary>
        /// Buff1 is the only member besides None, so 0 and 1 are the only named values; casting any
        /// other number still compiles but matches no name.
        /// </summary>
        Buff1=1,
    }

    //介词词条
    public enum EnumPrepositiveType:sbyte
    {
        None=0,
        Enhance=1,
        Regional=2,
        CastSkill=3,
        Hit=4,
        Element=5,
        MultipleSkill=6,
        Split=7,
        EllitLink=8,
        EllitGrowth=9,
        Symbiosis=10,
    }

    //品质
    public enum EnumQuality:sbyte
    {
        /// <summary>
        /// Values rise from 1 for Normal to 6 for Myth, so comparing two qualities with &lt; or
        /// &gt; follows the listed order.
        /// </summary>
        None=0,
        Normal=1,
        Magic=2,
        Rare=3,
        Legendary=4,
        Set=5,
        Myth=6,
    }

    //搜索类型
    public enum EnumScopeType:sbyte
    {
        None=0,
        /// <summary>
        /// Each member names an area shape only; this type carries no sizes.
        /// </summary>
        Rectangle=1,
        Sector=2,
        Circle=3,
        Line=4,
    }

    public enum EnumSeasonRankRewardType:sbyte
    {
        None=0,
        Weekly=1,
        Monthly=2,
    }

    public enum EnumSkillCardType:sbyte
    {
        None=0,
        NormalAtk=1,
        ActiveSkill=2,
        PassiveSkill=3,
    }

    //技能触发类型 * 需要更新 Skill 中的 EnumSkillTriggerType
    public enum EnumSkillTriggerType:sbyte
    {
        /// <summary>
        /// The zero member is spelt NONE here rather than None, and all members are upper-case,
        /// which matters wherever names are parsed or compared as text.
        /// </summary>
        NONE=0,
        KILL=1,
        DEATH=2,
        HEAL=3,
        BE_HEAL=4,
        DAMAGE=5,
        BE_DAMAGE=6,
        ATK_SUC=7,
        HIT_SUC=8,
        BE_HIT_SUC=9,
        SUMMON_SUC=10,
        BIRTH=11,
        SKILL_T=12,
        DYING=13,
    }

    //技能
    public enum EnumSkillType:sbyte
    {
        None=0,
        /// <summary>
        /// Values run from 1 for Shoot to 14 for Chain without gaps.
        /// </summary>
        Shoot=1,
        Summon=2,
        Explode=3,
        Scope=4,
        Shift=5,
        TriggerEffect=6,
        Laser=7,
        ThrowWeapon=8,
        Reborn=9,
        WeaponControl=10,
        BehaviorChange=11,
        TurnAIntoB=12,
        RangeDamage=13,
        Chain=14,
    }

    //来源
    public enum EnumSourceType:sbyte
    {
        None=0,
        /// <summary>
        /// Each member pairs a side, self or target, with a stat, attack or health, giving four
        /// values.
        /// </summary>
        SelfAttack=1,
        SelfHealth=2,
        TargetAttack=3,
        TargetHealth=4,
    }

    //轨迹
    public enum EnumTrajectory:sbyte
    {
        None=0,
        Line=1,
        Surround=2,
        Ejection=3,
        Parabola=4,
        LowParabola=5,
        Curve=6,
    }

    //武器类型
    public enum EnumWeaponType:sbyte
    {
        None=0,
        /// <summary>
        /// Values run from 1 for Arch to 10 for HenshinBearClaw without gaps.
        /// </summary>
        Arch=1,
        CrossBow=2,
        Boomerang=3,
        Hammer=4,
        DualArmed=5,
        SwordShield=6,
        RavenStaff=7,
        Wand=8,
        Claw=9,
        HenshinBearClaw=10,
    }

    public enum EnummapType:sbyte
    {
        None=0,
        /// <summary>
        /// Member names here are lower-case, and Enum.Parse matches names case-sensitively unless
        /// told to ignore case.
        /// </summary>
        once=1,
        normal=2,
    }

    public enum EnumplantType:sbyte
    {
        None=0,
        /// <summary>
        /// Values run from 1 for tree to 7 for rocket.
        /// </summary>
        tree=1,
        ore=2,
        logo=3,
        building=4,
        unlock=5,
        monster=6,
        rocket=7,
    }

    public enum EnumraceType:sbyte
    {
        None=0,
        /// <summary>
        /// human is the only race named besides None.
        /// </summary>
        human=1,
    }

    public enum EnumtoolClass:sbyte
    {
        None=0,
        sword=1,
        aex=2,
        hoe=3,
    }

}
