using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// Mission 1 with the given gun and pet owned (level 1, gun fire level fireLv), run to combat.
    /// </summary>
    static void Battle(uint gunId, uint petId, uint fireLv = 1, bool empty = false, uint characterId = 20001)
    {
        BattleHost.NewScene(delegate (PlayerArchiveInfo save)
        {
            save.pCurGunId = gunId;
            save.pCurPetId = petId;
            save.pCurCharacterId = characterId;
            Own(save, gunId).pLv_GunParam_3 = fireLv;
            Own(save, characterId);
            if (petId != 0)
            {
                Own(save, petId);
            }
        });
        MainObj.instance.pEmptyMissionTest = empty;
        BattleHost.StartMission(1);
        Assert.True(BattleHost.Run(30f, () => LogicGame.instance.pUpdateState == 3));
    }

    static ItemArchiveInfo Own(PlayerArchiveInfo save, uint itemId)
    {
        ItemArchiveInfo item = new ItemArchiveInfo();
        item.pItemId = itemId;
        item.pCharacterLevel = item.pLv_GunParam_1 = item.pLv_GunParam_2 = 1;
        save.pItemDict[itemId] = item;
        return item;
    }

    static Vector3 CraftPos
    {
        get { return LogicGame.instance.pCharacter.pGOInfo.mTrans.position; }
    }

    /// <summary>
    /// Holds a finger down right of the middle, so shots leave from off the screen's centre line,
    /// and keeps the first enemy the mission sends 9 units ahead of the shooter (dx to its right)
    /// until a hit takes HP from it; returns the HP lost to that hit.
    /// </summary>
    static float HurtEnemyAhead(Transform shooter, float dx = 0f)
    {
        bool down = false;
        EnemyBase enemy = null;
        float before = 0f;
        bool hurt = BattleHost.Run(15f, () => enemy != null && enemy.pHP < before, delegate
        {
            BattleHost.Touch(new Vector2(Screen.width * 0.75f, Screen.height * 0.25f), !down);
            down = true;
            if (enemy == null || enemy.pGOInfo == null)
            {
                enemy = LogicGame.instance.mEnemyActiveList.FirstOrDefault(e => !e.pIsDead && e.pGOInfo != null);
                before = enemy == null ? 0f : enemy.pHP;
            }
            if (enemy != null)
            {
                Vector3 ahead = new Vector3(shooter.forward.x, 0f, shooter.forward.z).normalized;
                Vector3 pos = shooter.position + ahead * 9f + Vector3.right * dx;
                enemy.pGOInfo.mTrans.position = new Vector3(pos.x, enemy.pGOInfo.mTrans.position.y, pos.z);
            }
        });
        Assert.True(hurt);
        return before - enemy.pHP;
    }

    [Theory]
    [InlineData(30001u, "BulletA", 0f)]
    [InlineData(30003u, "BulletLaser", 0f)]
    [InlineData(30004u, "BulletMissile", 0f)]
    [InlineData(30005u, "BulletC", 0f)]
    [InlineData(30006u, "BulletTest", 0f)]
    [InlineData(30007u, "BulletRefraction,BulletA", 0f)]
    [InlineData(30008u, "BulletHoming", 0f)]
    [InlineData(30009u, "BulletBlast", 1.7f)]
    [InlineData(30010u, "BulletBlast2", 1.7f)]
    [InlineData(30011u, "BulletBigShot", 0f)]
    [InlineData(30012u, "BulletSwing", 0f)]
    [InlineData(30013u, "BulletSideShot", 0f)]
    [InlineData(30014u, "BulletSmallSwing", 0f)]
    public void EachGunsEmittersFireAndHurtAnEnemyInTheirPath(uint gunId, string emitters, float dx)
    {
        Battle(gunId, 0);

        Assert.Equal(emitters, string.Join(",", LogicGame.instance.mBulletList.Select(b => b.GetType().Name)));
        Assert.True(HurtEnemyAhead(LogicGame.instance.pCharacter.pGOInfo.mTrans, dx) > 0f);
    }

    [Fact]
    public void TheBlastHurtsEnemiesNearItsHitWithTheReducedSplash()
    {
        Battle(30009, 0, 2, true);
        LogicGame game = LogicGame.instance;
        game.pCharacterCriticalChange = 0f;
        EnemyBase hit = BattleHost.Spawn(new EnemyL1(1, 1e4f)), near = BattleHost.Spawn(new EnemyL1(1, 1e4f));
        float hp = hit.pHP;
        bool down = false;
        // The shots leave 1.7 to either side; the near enemy stands 5 beyond the right one's path.
        Assert.True(BattleHost.Run(5f, () => hit.pHP < hp, delegate
        {
            BattleHost.Touch(new Vector2(Screen.width * 0.5f, Screen.height * 0.25f), !down);
            down = true;
            hit.pGOInfo.mTrans.position = CraftPos + new Vector3(1.7f, 0f, 9f);
            near.pGOInfo.mTrans.position = CraftPos + new Vector3(6.7f, 0f, 9f);
        }));

        // Fire level 2 adds 5 to the shot's 3 x base damage; the splash adds half of it.
        float mul = 1f + game.pTechnoDamageMul;
        Assert.Equal((game.pBaseDamage * 3 + 5f) * mul, hp - hit.pHP, 1);
        Assert.Equal((uint)(game.pBaseDamage * 3 + 2.5f) * mul, hp - near.pHP, 1);
    }

    static void RemoveGuns()
    {
        foreach (BulletBase gun in LogicGame.instance.mBulletList.ToArray())
        {
            LogicGame.instance.RemoveBltByInsId(gun.pInsId);
        }
    }

    [Theory]
    [InlineData(40001u, "BulletB")]
    [InlineData(40002u, "BulletPetA")]
    [InlineData(40003u, "BulletWave")]
    [InlineData(40004u, "BulletPetB")]
    [InlineData(40005u, "BulletPetC")]
    [InlineData(40006u, "BulletSwingRotation")]
    public void EachPetsWeaponFiresAndHurtsAnEnemyInItsPath(uint petId, string weapon)
    {
        Battle(30001, petId);
        // Without the gun's emitters only the pet can do the damage.
        RemoveGuns();
        BattleHost.Run(0.5f);

        BulletBase pet = LogicGame.instance.mBulletList.Single();
        Assert.Equal(weapon, pet.GetType().Name);
        Assert.True(HurtEnemyAhead(pet.pOwnerTrans) > 0f);
    }

    [Theory]
    [InlineData(20001u, 1.2f)]
    [InlineData(20002u, 1f)]
    public void APetsDamageComesFromItsLevelAndItsBuffOnlyWithItsPairedCharacter(uint characterId, float buff)
    {
        // Pet 40001 at level 1: damage x 1.0 * 1.1^1, and x 1.2 while character 20001 flies.
        Battle(30001, 40001, 1, false, characterId);
        RemoveGuns();

        float expected = LogicGame.instance.pBaseDamage * 1.1f * buff * (1f + LogicGame.instance.pTechnoDamageMul);
        // Two of the pet's curling shots may hit in the same frame.
        float hurt = HurtEnemyAhead(LogicGame.instance.mPetList[0].pGOInfo.mTrans);
        Assert.Equal(expected, hurt / Mathf.Max(1f, Mathf.Round(hurt / expected)), 3);
    }

    [Fact]
    public void WhenTheCraftDiesThePetLeavesAndItsWeaponIsRemoved()
    {
        Battle(30001, 40002, 1, true);
        // The pet flies in from where its model was made to its place beside the craft.
        BattleHost.Run(3f);
        Assert.Equal(2, LogicGame.instance.mBulletList.Count);
        PetBase pet = LogicGame.instance.mPetList.Single();

        for (int i = 0; i < 50 && !LogicGame.instance.pCharacter.pIsDead; i++)
        {
            LogicGame.instance.pCharacter.OnHurt(1000f);
        }
        Assert.True(LogicGame.instance.pCharacter.pIsDead);
        float z = pet.pGOInfo.mTrans.position.z;
        BattleHost.Run(0.5f);

        Assert.Equal("BulletA", LogicGame.instance.mBulletList.Single().GetType().Name);
        Assert.True(pet.pGOInfo.mTrans.position.z < z - 2f);
    }

    /// <summary>
    /// A power-up drop as EnemyG1 leaves it, put on the craft.
    /// </summary>
    static void PickUpPowerUp()
    {
        WutiG2 powerUp = new WutiG2();
        powerUp.DoInit(46);
        powerUp.pGOInfo.mTrans.position = CraftPos;
        LogicGame.instance.mWutiList.Add(powerUp);
        BattleHost.Run(0.1f);
    }

    [Fact]
    public void PowerUpsRaiseTheFireLevelAndLevelFourFallsBackAfterTenSecondsPlusTheSkill()
    {
        Battle(30001, 0, 2, true);
        // Skill 11004 at level 2: 2 * 1.1 = 2.2 s more at the top level.
        PlayerArchiveMgr.instance.GetSkillArchive(11004).pLvl = 2;

        PickUpPowerUp();
        Assert.Equal(3u, LogicGame.instance.pCurCraftFireLv);
        PickUpPowerUp();
        Assert.Equal(4u, LogicGame.instance.pCurCraftFireLv);
        Assert.Equal(3u, LogicGame.instance.pOldCraftFireLvBeforeMax);

        // A drop at the top level restarts the timer and keeps the level to fall back to.
        BattleHost.Run(5f);
        PickUpPowerUp();
        Assert.Equal(3u, LogicGame.instance.pOldCraftFireLvBeforeMax);
        BattleHost.Run(11.9f);
        Assert.Equal(4u, LogicGame.instance.pCurCraftFireLv);
        BattleHost.Run(0.5f);
        Assert.Equal(3u, LogicGame.instance.pCurCraftFireLv);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheTrialGunRestartsTheBattleAtLevelThreeAndTheOwnGunComesBackAtTheEndOrOnLeaving(bool leave)
    {
        Battle(30001, 0);

        // The offer a lost battle brings up, taken.
        UI.UIPageSystem.instance.CreateAndGetUIPage<UIPGunProbation>().AnimationShow();
        BattleHost.Click<UIPGunProbation>("BtnTry");
        Assert.True(BattleHost.Run(30f, () => LogicGame.instance.pUpdateState == 3));

        Assert.Equal(30007u, PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        // Played at full level: fire level 3 and the gun's top damage level, 12 * 1.1^4.
        Assert.Equal(3u, LogicGame.instance.pCurCraftFireLv);
        Assert.Equal(12f * 1.4641f, LogicGame.instance.pBaseDamage, 3);
        Assert.Equal("BulletRefraction,BulletA", string.Join(",", LogicGame.instance.mBulletList.Select(b => b.GetType().Name)));
        Assert.True(HurtEnemyAhead(LogicGame.instance.pCharacter.pGOInfo.mTrans) > 0f);
        // A save made during the trial battle (a purchase, or the program ending) keeps the own gun.
        PlayerArchiveMgr.instance.Save();
        Assert.Contains("CurGunId=30001", System.IO.File.ReadAllLines(System.Environment.GetEnvironmentVariable("BATTLE_SAVE")));

        if (leave)
        {
            BattleHost.Click<UIPBattleMenu>("BtnPause");
            BattleHost.Click<UIPBattleMenu>("BtnBack");
            BattleHost.Run(0.5f);
            Assert.Null(LogicGame.instance.pCharacter);
            // What the save file holds when the program ends, read back.
            PlayerArchiveMgr.instance.Save();
            PlayerArchiveMgr.instance.DoInit();
        }
        else
        {
            LogicGame.instance.FinishGame(true);
        }
        Assert.Equal(30001u, PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        Assert.False(LogicGame.instance.pIfProbationGun);
    }
}
