/*
 * Checks enemy behaviour in a normal mission: spawning, moving, firing, dying with score and
 * drops, bullet timers, targeting, leaving the screen, the little boss's position, the yuanbao
 * bonus, hits on the craft and picking up drops. Start swaps the mission's enemy list for one
 * hand-made row, starts the mission and plays until pUpdateState is 3, returning the finger action
 * so a test can keep calling it each frame. Tests that want only their own enemies give the row a
 * start time of 1000 and place enemies with BattleHost.Spawn. Has finds live wuti by type name,
 * which is how shots and drops are detected.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EnemyTests
{
    static LogicGame Game { get { return LogicGame.instance; } }

    /// <summary>
    /// Plays the mission with one enemy row of its own (made the way MissionEnemy.txt rows are),
    /// through LogicGame's rule and spawn code, up to combat.
    /// </summary>
    static Action Start(uint mission, string code, float hp, int posX = 0, int posY = 0, float start = 0f, Action<PlayerArchiveInfo> setup = null)
    {
        // setup runs on the new scene's archive before the mission starts; the yuanbao test sets
        // star counts through it.
        BattleHost.NewScene(setup);
        MissionCfg cfg = ItemSystem.instance.GetItemInfo(mission).pMissionCfg;
        // Clearing first leaves this row as the mission's only enemy rule.
        cfg.pEnemyList.Clear();
        cfg.pEnemyList.Add(new MissionEnemyCfg
        {
            mRuleId = 1, mEnemyCode = code, mLv = 1, mBeginPosX = posX, mBeginPosY = posY, mHP = hp, mModelScale = 1f,
            mMoveSpeedMul = 1f, mBltTiMul = 1f, mMaxCnt = 1, mStartTime = start, mPreRuleIds = new int[0], mStopRuleIds = new int[0]
        });
        BattleHost.StartMission(mission);
        Action finger = BattleHost.SweepingFinger();
        // Gives the mission 20 seconds to reach update state 3, the state every test here treats
        // as combat.
        Assert.True(BattleHost.Run(20f, () => Game.pUpdateState == 3, finger));
        return finger;
    }

    static bool Has(string wutiType)
    {
        // Compares the runtime type's short name, so a string from test data can pick a wuti
        // class; dead ones do not count.
        return Game.mWutiList.Any(w => !w.pIsDead && w.GetType().Name == wutiType);
    }

    [Theory]
    [InlineData("L8", -1, 1, "WutiM2Blt", "pickup", 1u)]
    [InlineData("M9", -1, 3, "WutiM2Blt", "pickup", 1u)]
    [InlineData("LittleBoss", 0, 0, "WutiM2Blt", "WutiEnemyDeadBody", 1u)]
    [InlineData("Boss1", 0, 0, "WutiBoss1Blt", "WutiEnemyDeadBody", 1u)]
    [InlineData("G1", 0, 0, null, "WutiG2", 0u)]
    [InlineData("Yuanbao", 0, 0, null, "WutiCoin", 0u)]
    public void EachEnemyFamilySpawnsFiresAndDiesWithScoreAndDrops(string code, int posX, int posY, string shot, string drop, uint score)
    {
        // HP 1e6 keeps the enemy alive while its movement and shooting are watched; HP is cut to 1
        // only when the kill is wanted.
        Action finger = Start(12, code, 1e6f, posX, posY);
        Game.pTechnoDropMul = 100f;
        EnemyBase e = null;
        // The condition stores the first active enemy in e as it polls; its class name must be
        // Enemy followed by the row's code.
        Assert.True(BattleHost.Run(10f, () => (e = Game.mEnemyActiveList.FirstOrDefault()) != null, finger));
        Assert.Equal("Enemy" + code, e.GetType().Name);
        Vector3 born = e.pGOInfo.mTrans.position;

        // The craft flies under the enemy, so its shots hit.
        Action aim = delegate
        {
            finger();
            if (e.pGOInfo != null)
            {
                // Only x follows the enemy; y and z keep the pointer's own values, and the move
                // stops once the enemy loses its pGOInfo.
                Game.pPointerPos = new Vector3(e.pGOInfo.mTrans.position.x, Game.pPointerPos.y, Game.pPointerPos.z);
            }
        };
        BattleHost.Run(1f, null, aim);
        // After one second the enemy must have left the position it was born at.
        Assert.NotEqual(born, e.pGOInfo.mTrans.position);
        if (shot != null)
        {
            Assert.True(BattleHost.Run(15f, () => Has(shot), aim));
        }
        // A Yuanbao keeps its full HP, and the checks after its death accept HP above zero for it
        // alone.
        if (code != "Yuanbao")
        {
            e.pHP = 1f;
        }
        uint before = Game.pScore;
        bool dropped = false;
        string[] pickups = { "WutiCoin", "WutiCrystal", "WutiFragment", "WutiChest" };
        Assert.True(BattleHost.Run(25f, () =>
        {
            // Has sees only live wuti, so a drop counts if it was live on any polled frame, during
            // the kill run or in the 0.2 seconds after.
            dropped |= drop == "pickup" ? pickups.Any(Has) : Has(drop);
            return e.pIsDead;
        }, aim));

        Assert.True(e.pHP <= 0f || code == "Yuanbao");
        Assert.Null(e.pGOInfo);
        // Score rises by exactly 1 for L8, M9, LittleBoss and Boss1 and by 0 for G1 and Yuanbao.
        Assert.Equal(before + score, Game.pScore);
        BattleHost.Run(0.2f, () => dropped |= drop == "pickup" ? pickups.Any(Has) : Has(drop));
        Assert.True(dropped);
    }

    [Fact]
    public void AnM9FiresOnceItsTimerHasRunDownAtFrameTime()
    {
        Start(12, "M9", 1e6f, -1, 3);
        EnemyBase e = null;
        Assert.True(BattleHost.Run(10f, () => (e = Game.mEnemyActiveList.FirstOrDefault()) != null));
        // A 10-second fire timer after one second of play must read 9 to one decimal, so it runs
        // down at frame time.
        e.pBltGenTi = 10f;

        BattleHost.Run(1f);

        Assert.Equal(9f, e.pBltGenTi, 1);
    }

    [Fact]
    public void TheNearestEnemyIsTheNearestThatCanBeHurt()
    {
        Start(12, "L1", 1e6f, start: 1000f);
        // Both are spawned by hand; the M13 sits 15 units past the bottom z and the L1 20 units
        // past it and 3 to the side, so by distance the M13 is nearer.
        EnemyBase born = BattleHost.Spawn(new EnemyM13(1, 1e6f)), far = BattleHost.Spawn(new EnemyL1(1, 1e6f));
        Vector3 craft = Game.pCharacter.pGOInfo.mTrans.position;
        born.pGOInfo.mTrans.position = new Vector3(craft.x, craft.y, Game.pBottomPos.z + 15f);
        far.pGOInfo.mTrans.position = new Vector3(craft.x + 3f, craft.y, Game.pBottomPos.z + 20f);

        // An M13 can't be hurt until its born animation is over.
        Assert.False(born.IfCanHurt());
        Assert.Same(far, Game.GetNearestEnemy());
    }

    [Fact]
    public void AnM13DropsACoinOnceItsHpIsHalvedAndTheLastAtItsDeath()
    {
        Start(12, "L1", 1e6f, start: 1000f);
        EnemyBase e = BattleHost.Spawn(new EnemyM13(1, 100f));
        BulletUnit hit = new BulletUnit();
        hit.mGOInfo = e.pGOInfo;
        // Damage is divided by 1 + pTechnoDamageMul, the factor hits are taken to be scaled by, so
        // each hit costs 60 of the 100 HP: the first leaves 40, below half, and the second kills.
        hit.mDamage = e.pMaxHP * 0.6f / (1f + Game.pTechnoDamageMul);

        e.OnHurt(hit, 1);
        Assert.Equal(1, Game.mWutiList.Count(w => w is WutiCoin));
        e.OnHurt(hit, 1);
        Assert.True(e.pIsDead);
        // At least two coins: the one at half HP plus the one at death, with room for other drops.
        Assert.True(Game.mWutiList.Count(w => w is WutiCoin) >= 2);
    }

    [Fact]
    public void AnEnemyLeavingTheScreenIsRemovedWithoutAKill()
    {
        Start(12, "L1", 1e6f);
        EnemyBase e = null;
        Assert.True(BattleHost.Run(10f, () => (e = Game.mEnemyActiveList.FirstOrDefault()) != null));
        // pIsDead is awaited while no finger is driven; HP above zero and an unchanged score show
        // the enemy went without being killed.
        Assert.True(BattleHost.Run(10f, () => e.pIsDead));

        Assert.True(e.pHP > 0f);
        Assert.Null(e.pGOInfo);
        Assert.Equal(0u, Game.pScore);
        // The active list is checked only after 0.1 more seconds, not in the frame pIsDead turned
        // true.
        BattleHost.Run(0.1f);
        Assert.DoesNotContain(e, Game.mEnemyActiveList);
    }

    [Fact]
    public void ALittleBossInItsRingStateKeepsItsPlaceOnTheScreen()
    {
        Start(12, "LittleBoss", 1e6f);
        EnemyBase e = null;
        Assert.True(BattleHost.Run(10f, () => (e = Game.mEnemyActiveList.FirstOrDefault()) != null && e.pSkillState == 1));
        e.pIsLowHP = true;
        // With the miss multiplier at 1 the craft escapes hits, as the craft-hurt test shows for a
        // shot, so the fight cannot end by the craft dying.
        Game.pCharacterMissMul = 1f;
        BattleHost.Page<UIPBattleMenu>().transform.Find("ImgDrag").GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData(null));
        Assert.True(BattleHost.Run(2f, () => e.pSkillState == 3));

        float z = 0f;
        // Run returns false when its condition never held, so for 20 seconds the boss must stay
        // alive with z between the bottom and top edges; z is read only while it lives, since ||
        // stops at pIsDead.
        Assert.False(BattleHost.Run(20f, () => e.pIsDead || (z = e.pGOInfo.mTrans.position.z) < Game.pBottomPos.z || z > Game.pTopPos.z));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheYuanbaoBonusComesOnlyAfterAFirstClear(byte stars, bool bonus)
    {
        // Only mission 2's star count changes; with 0 stars a yuanbao must appear, with 1 it must
        // not. The row's enemy has 1 HP.
        Action finger = Start(2, "L1", 1f, setup: save => save.pMissionDict[2].pStarCnt = stars);

        // Stops at the first yuanbao or at the finish page, whichever comes first within 60
        // seconds, then checks whether a yuanbao is active.
        Assert.True(BattleHost.Run(60f, () => Game.mEnemyActiveList.Any(x => x is EnemyYuanbao) || BattleHost.Visible<UIPFinishMission>(), finger));
        Assert.Equal(bonus, Game.mEnemyActiveList.Any(x => x is EnemyYuanbao));
    }

    /// <summary>
    /// An enemy shot (or body) put on the craft: it hurts unless dodged or shielded; a shielded
    /// shot turns into a coin.
    /// </summary>
    [Theory]
    [InlineData("shot", 0f, false, true)]
    [InlineData("shot", 1f, false, false)]
    [InlineData("shot", 0f, true, false)]
    [InlineData("body", 0f, false, true)]
    [InlineData("body", 0f, true, false)]
    public void TheCraftIsHurtUnlessItDodgesOrIsShielded(string source, float miss, bool shield, bool hurt)
    {
        // The M1 row starts at once only in the body case; for shots its start time of 1000 keeps
        // it away and the bullet is made by hand.
        Start(12, "M1", 1e6f, 3, -1, source == "body" ? 0f : 1000f);
        CharacterBase craft = Game.pCharacter;
        Game.pCharacterMissMul = miss;
        if (shield)
        {
            craft.PlaySkillDefense();
        }
        EnemyBase e = null;
        if (source == "body")
        {
            Assert.True(BattleHost.Run(10f, () => (e = Game.mEnemyActiveList.FirstOrDefault()) != null));
        }
        else
        {
            WutiM2Blt blt = new WutiM2Blt();
            // The bullet is put on the craft's position heading back and added to mWutiList by
            // hand.
            blt.DoInit(101);
            blt.pGOInfo.mTrans.position = craft.pGOInfo.mTrans.position;
            blt.pGOInfo.mTrans.forward = Vector3.back;
            Game.mWutiList.Add(blt);
        }
        float hp = craft.pHP;
        uint coin = Game.pCoin;

        // Shots get half a second; for body contact the enemy is moved onto the craft every frame
        // for 0.1 seconds.
        BattleHost.Run(source == "shot" ? 0.5f : 0.1f, null, delegate
        {
            if (e != null)
            {
                e.pGOInfo.mTrans.position = craft.pGOInfo.mTrans.position;
            }
        });

        // A hit that lands costs exactly pCharacterHurtParam, once.
        Assert.Equal(hurt ? hp - Game.pCharacterHurtParam : hp, craft.pHP);
        if (source == "shot")
        {
            // A shield turns the shot into coins; in every shot case the bullet must be gone
            // afterwards.
            Assert.Equal(shield, Game.pCoin > coin);
            Assert.False(Has("WutiM2Blt"));
        }
    }

    [Theory]
    [InlineData("Coin", 1u, false)]
    [InlineData("Crystal", 1u, false)]
    [InlineData("Fragment", 1u, false)]
    [InlineData("Chest", 1u, false)]
    [InlineData("Chest", 5u, true)]
    [InlineData("G2", 1u, false)]
    public void DropsArePickedUpOnContactAndCounted(string kind, uint mission, bool giftPage)
    {
        Start(mission, "L1", 1f, start: 1000f);
        // G2 is counted through pCurCraftFireLv; every other kind through its own counter.
        Func<uint> count = kind == "Coin" ? () => Game.pCoin : kind == "Crystal" ? () => Game.pCrystal
            : kind == "Fragment" ? () => Game.pFragment : kind == "Chest" ? () => Game.pChest : () => Game.pCurCraftFireLv;
        WutiBase drop = kind == "Coin" ? new WutiCoin() : kind == "Crystal" ? new WutiCrystal()
            : kind == "Fragment" ? new WutiFragment() : kind == "Chest" ? (WutiBase)new WutiChest() : new WutiG2();
        drop.DoInit(kind == "Coin" ? 19 : kind == "Crystal" ? 92 : kind == "Fragment" ? 93 : kind == "Chest" ? 91 : 46);
        // Placed 3 units ahead of the craft and heading back, so it moves onto the craft.
        drop.pGOInfo.mTrans.position = Game.pCharacter.pGOInfo.mTrans.position + Vector3.forward * 3f;
        drop.pGOInfo.mTrans.forward = Vector3.back;
        Game.mWutiList.Add(drop);
        uint before = count();

        Assert.True(BattleHost.Run(5f, () => drop.pIsDead));

        // A coin is worth 1, or 3 when it rolls large.
        Assert.Contains(count() - before, kind == "Coin" ? new uint[] { 1, 3 } : new uint[] { 1 });
        // Only the chest in mission 5 opens the gift page, and then time scale is 0; in every
        // other case it stays 1.
        Assert.Equal(giftPage, BattleHost.Visible<UIPGift>());
        Assert.Equal(giftPage ? 0f : 1f, Time.timeScale);
    }
}
