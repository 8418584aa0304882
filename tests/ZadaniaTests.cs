/*
 * Plays each job through the shared base class. A test starts the level with chosen spawn kinds,
 * drives it with text commands sent through Cmd, and advances time with Engine.Run or Engine.Step.
 * It then checks UI texts, PlayerPrefs and scene objects. Enemy tests use the base's Enemy helper:
 * it waits 1.1 seconds for a single unit to spawn, then places that unit and the player. Tests run
 * one at a time because the assembly disables parallelization and all of them share PlayerPrefs
 * and Level.current. After each test, the base's Dispose fails it if the engine recorded any
 * error.
 */
using System.Linq;
using globalData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Kind = spawnPoint.rodzajJednostki;

// One test a job of shared/jobs.md, played through the example's level.
public class ZadaniaTests : Gra
{
    /// <summary>
    /// Reads the count shown in an inventory slot, three children down from the slot to the item's
    /// loadDataItemu text, so shown counts can be compared with PlayerPrefs.
    /// </summary>
    static string Label(Transform table, int slot) { return table.GetChild(slot).GetChild(0).GetChild(0).GetComponent<loadDataItemu>().txt.text; }

    [Fact]
    public void J01_LevelStartSeedsTheFirstRunOnly()
    {
        // With no unit kinds passed, only the level's first-run seeding is checked: 1000 coins,
        // the four ammo values, 500 of every block, the first items of each table, a 0 of 3 score
        // and a hidden edit panel.
        Start();
        Assert.Equal("x1000", dane.monety.text);
        Assert.Equal(new[] { 20, 80, 100, 10 }, new[] { "ammoPistolet_m", "ammoPistolet_k", "ammoTesla_m", "ammoMiotacz_m" }.Select(PlayerPrefs.GetInt));
        Assert.All(Level.Blocks, b => Assert.Equal(500, PlayerPrefs.GetInt(b + "_count")));
        Assert.Equal("c_kamien", l.items1.GetChild(0).GetChild(0).GetChild(0).tag);
        Assert.Equal("c_drewno", l.items1.GetChild(1).GetChild(0).GetChild(0).tag);
        Assert.Equal("c_klocek_zloty", l.items2.GetChild(0).GetChild(0).GetChild(0).tag);
        Assert.Equal("500", Label(l.items2, 0));
        Assert.Equal("- POINTS: 0/3 -", l.levels.txt.text);
        Assert.False(l.panel.gameObject.activeSelf);

        // Changing the saved values and reloading scene 0 shows that seeding happens only once:
        // the reloaded scene shows the stored 250 coins and 7 wood blocks instead of 1000 and 500.
        PlayerPrefs.SetInt("monety", 250);
        PlayerPrefs.SetInt("c_drewno_count", 7);
        Engine.LoadScene(0);
        Engine.Run(0.04f);
        Assert.Equal("x250", dane.monety.text);
        Assert.Equal("7", Label(l.items1, 1));
    }

    [Fact]
    public void J02_ChoosingAWeaponShowsItsModelAmmoAndEffect()
    {
        Start();
        Cmd("weapon m16");
        Transform all = l.gameCtrl.wszystkieBronieGracza;
        // Only the chosen model stays active among the player's weapons. The ammo reads
        // magazine/reserve, 30/90 for m16, with ammo sprite 2 and the effect taken from the
        // model's first child.
        Assert.Equal(new[] { "m16" }, all.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal("30/90", dane.ammoCount.text);
        Assert.Same(l.gameCtrl.ammoSprite[2], l.gameCtrl.ammoImg.sprite);
        Assert.Same(all.FindChild("m16").GetChild(0).GetComponent<ParticleSystem>(), dane.efektBroni);
        // The weapon table is visible right after the choice and hidden again within 0.2 seconds.
        Assert.True(l.weaponTable.activeSelf);
        Engine.Run(0.2f);
        Assert.False(l.weaponTable.activeSelf);

        Cmd("weapon tesla");
        // Tesla shows a single number, the katana shows infinity and has no effect, and dlon
        // leaves no model active.
        Assert.Equal("100", dane.ammoCount.text);
        Cmd("weapon katana");
        Assert.Equal("∞", dane.ammoCount.text);
        Assert.Null(dane.efektBroni);
        Cmd("weapon dlon");
        Assert.DoesNotContain(all.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void J03_AGunShotCostsTheEnemyItsDamage()
    {
        // Enemy 15 units straight ahead of the player at the origin.
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 15);
        Cmd("weapon pistolet");
        // One press fires at once: within 0.1 seconds 20/80 becomes 19/80, sound 1 plays, the
        // effect runs and health drops by 10 from 100.
        Cmd("fire");
        Engine.Run(0.1f);
        Assert.Equal("19/80", dane.ammoCount.text);
        Assert.Same(Sound(1), dane.glowneZrodloDzwieku.lastOneShot);
        Assert.True(dane.efektBroni.isPlaying);
        Assert.Equal(90, e.mojeZdrowie);
        // Held for 0.8 seconds more, released and left for 1 second, the gun has fired exactly
        // twice in all (18/80, 80 health), and the effect is stopped after release.
        Engine.Run(0.8f);
        Cmd("release");
        Engine.Run(1f);
        Assert.Equal("18/80", dane.ammoCount.text);
        Assert.Equal(80, e.mojeZdrowie);
        Assert.False(dane.efektBroni.isPlaying);
    }

    [Fact]
    public void J04_MeleeHitsWithinTwoUnitsAfterTheSwing()
    {
        // Enemy at 1.5 units, inside the two-unit reach. The hit lands between 0.5 and 0.7 seconds
        // after the swing starts, taking 40 health and spawning a blood effect.
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 1.5f);
        Cmd("weapon katana");
        Cmd("fire");
        Engine.Run(0.5f);
        Assert.Equal(100, e.mojeZdrowie);
        Engine.Run(0.2f);
        Assert.Equal(60, e.mojeZdrowie);
        Assert.True(Exists("krew(Clone)"));
        Cmd("release");
        // At 3 units, out of reach, a new swing made after the first has ended leaves health at
        // 60.
        e.transform.position = new Vector3(0, 0, 3f);
        Engine.Run(2f);
        Cmd("fire");
        Engine.Run(1f);
        Assert.Equal(60, e.mojeZdrowie);
    }

    [Fact]
    public void J05_AThrownKnifeHitsTheEnemyAndIsDestroyedLater()
    {
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 6);
        Cmd("weapon noz");
        Cmd("fire");
        // Within 0.52 seconds a single thrown knife exists and the ammo shows 9.
        Engine.Run(0.52f);
        GameObject knife = Engine.FindAll<obiektRzucany>().Single().gameObject;
        Assert.Equal("noz(Clone)", knife.name);
        Assert.Equal("9", dane.ammoCount.text);
        // Half a second later the enemy 6 units away has lost 20 health and the knife's sc
        // collider is enabled. The knife is gone within 3 more seconds; Unity's overloaded ==
        // reports a destroyed object as null.
        Engine.Run(0.5f);
        Assert.Equal(80, e.mojeZdrowie);
        Assert.True(knife.GetComponent<obiektRzucany>().sc.enabled);
        Engine.Run(3f);
        Assert.True(knife == null);
    }

    [Fact]
    public void J06_BuyingAmmoResetsItAndTakesThePrice()
    {
        Start();
        Cmd("weapon pistolet");
        // Magazine lowered to 3 so the purchase has something to refill.
        PlayerPrefs.SetInt("ammoPistolet_m", 3);
        Cmd("shop pistolet 100");
        Assert.Equal("x100", dane.cenaAmmoText.text);
        Assert.Equal("BUY", dane.buyText.text);
        // Buying at 100 from 1000 coins leaves 900, refills the magazine to the seeded 20 and
        // leaves the reserve at 80.
        Cmd("buy");
        Assert.Equal(20, PlayerPrefs.GetInt("ammoPistolet_m"));
        Assert.Equal("x900", dane.monety.text);
        Assert.Equal("20/80", dane.ammoCount.text);

        // A price of 5000 against 900 coins disables the button and shows NO CASH; Cmd reports the
        // refusal in its returned text.
        Cmd("shop shotgun 5000");
        Assert.False(dane.buyAmmoBtn.interactable);
        Assert.Equal("NO\nCASH", dane.buyText.text);
        Assert.StartsWith("the buy button is disabled", Cmd("buy"));
        // For the katana, which has infinite ammo, a buy at 50 still leaves the coins at 900.
        Cmd("shop katana 50");
        Cmd("buy");
        Assert.Equal(900, PlayerPrefs.GetInt("monety"));
    }

    [Fact]
    public void J07_CollectedCoinsAreShownAndSaved()
    {
        Start();
        // Collected coins update the text and PlayerPrefs together: 1000 + 5 = 1005.
        Cmd("coins 5");
        Assert.Equal("x1005", dane.monety.text);
        Assert.Equal(1005, PlayerPrefs.GetInt("monety"));
    }

    [Fact]
    public void J08_ThePlayerIsHurtThenDiesAndTheLevelRestarts()
    {
        Start();
        // A 30-point hit on 500 HP leaves 470, starts the blood overlay and plays sound 9.
        Cmd("hurt 30");
        Assert.Equal("470 HP", dane.hp.text);
        Assert.True(dane.efektKrwi.GetCurrentAnimatorStateInfo(0).IsName("efektKrwiGraczaAnim"));
        Assert.Same(Sound(9), dane.glowneZrodloDzwieku.lastOneShot);
        // Coins gained before death are kept. The 600-point hit shows 0 HP rather than -130,
        // starts the death and fade animations, switches on the death camera and turns off the UI
        // and character control.
        Cmd("coins 5");
        Cmd("hurt 600");
        Assert.Equal("0 HP", dane.hp.text);
        Assert.True(dane.animatorGlownejPostaci.GetCurrentAnimatorStateInfo(0).IsName("die_anim"));
        Assert.True(dane.koniecGryAnim.GetCurrentAnimatorStateInfo(0).IsName("sciemniaObraz"));
        Assert.True(l.character.cameraDie.activeSelf);
        Assert.False(l.ui.activeSelf);
        Assert.False(l.character.enabled);
        Level before = l;
        // Within 2.1 seconds a new Level object exists with 500 HP and still 1005 coins.
        Engine.Run(2.1f);
        Assert.NotSame(before, l);
        Assert.Equal(500, dane.hpWartosc);
        Assert.Equal("x1005", dane.monety.text);
    }

    [Fact]
    public void J09_TheStickWalksTheFacingWayOnTheGround()
    {
        Start();
        // Stick straight up walks along +z, about 5 units in one second, staying at ground height
        // with the running flag set. Releasing the stick clears the flag at once.
        Cmd("stick 0 1");
        Engine.Run(1f);
        Vector3 p = l.player.transform.position;
        Assert.InRange(p.z, 4.5f, 5.5f);
        Assert.Equal(0, p.y, 2);
        Assert.True(dane.animatorGlownejPostaci.GetBool("biegnie"));
        Cmd("stick 0 0");
        Assert.False(dane.animatorGlownejPostaci.GetBool("biegnie"));

        // Dropping the player to y -12 kills them within a single step.
        l.player.transform.position = new Vector3(0, -12, 0);
        Engine.Step();
        Assert.Equal("0 HP", dane.hp.text);
    }

    [Fact]
    public void J10_JumpFromTheGroundAndFlyWithTheJetpack()
    {
        Start();
        // After one jump, jump commands are repeated during the first 14 steps. The peak still
        // stays between 0.3 and 0.32 and the player lands back at 0, so repeats during the jump
        // add no height.
        Cmd("jump");
        float top = 0;
        for (int i = 0; i < 100; i++, Engine.Step())
        {
            top = System.Math.Max(top, l.player.transform.position.y);
            if (i < 14) Cmd("jump");
        }
        Assert.InRange(top, 0.3f, 0.32f);
        Assert.Equal(0, l.player.transform.position.y, 2);

        // The jetpack hides the jump button and lifts the player to about 0.5 within 2 seconds,
        // where the height then holds for another second.
        Cmd("jetpack");
        Assert.False(l.jumpButton.activeSelf);
        Engine.Run(2f);
        float high = l.player.transform.position.y;
        Assert.InRange(high, 0.5f, 0.52f);
        Engine.Run(1f);
        Assert.Equal(high, l.player.transform.position.y, 2);
        // From height 5, walking forward follows the camera's forward direction. Height therefore
        // changes by along.y / along.z for each unit of z. For example, with a slope of -0.2 and z
        // = 12, y ends near 5 - 2.4 = 2.6.
        high = 5;
        l.player.transform.position = new Vector3(0, high, 0);
        Cmd("stick 0 1");
        Engine.Run(1f);
        Vector3 along = Camera.main.transform.TransformDirection(Vector3.forward);
        Assert.InRange(l.player.transform.position.z, 10, 14);
        Assert.Equal(high + along.y / along.z * l.player.transform.position.z, l.player.transform.position.y, 1);
        // Turning the jetpack off shows the jump button again.
        Cmd("jetpack");
        Assert.True(l.jumpButton.activeSelf);
    }

    [Fact]
    public void J11_AStandingSoldierShootsThePlayerInRange()
    {
        // A soldier 8 units ahead shoots within 2 seconds, leaving HP between 473 and 497.
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 8);
        Engine.Run(2f);
        Assert.InRange(dane.hpWartosc, 500 - 3 * 9, 500 - 3);
        Assert.True(e.mojAnimator.GetBool("strzela"));
        // Twenty units behind the origin the player is out of range. After one settling step HP
        // stays the same for 2 seconds and the shooting flag is cleared.
        l.player.transform.position = new Vector3(0, 0, -20);
        Engine.Step();
        int hp = dane.hpWartosc;
        Engine.Run(2f);
        Assert.Equal(hp, dane.hpWartosc);
        Assert.False(e.mojAnimator.GetBool("strzela"));
    }

    [Fact]
    public void J12_ADeadEnemyDropsGoldScoresAndIsRemoved()
    {
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 15);
        // Health is set to 10 so that a single 10-point pistol shot kills.
        e.mojeZdrowie = 10;
        Cmd("weapon pistolet");
        Cmd("fire");
        Engine.Run(0.1f);
        // Within 0.1 seconds the enemy is untagged, plays its death animation, loses its sphere
        // collider, drops gold at height 5 and adds a point.
        Assert.Equal("Untagged", e.tag);
        Assert.True(e.mojAnimator.GetCurrentAnimatorStateInfo(0).IsName("die_anim"));
        Assert.Equal(5, Engine.FindAll<Transform>().Single(t => t.name == "zloteKlocki(Clone)").position.y, 2);
        Assert.Equal("- POINTS: 1/3 -", l.levels.txt.text);
        Assert.Null(e.GetComponent<SphereCollider>());
        // After 0.3 seconds more the enemy is destroyed, and both the spawn point's count and the
        // shared unit count are back at 0.
        Engine.Run(0.3f);
        Assert.True(e == null);
        Assert.Equal(0, l.spawns[Kind.MCSkins1].aktualnaIloscJednostek);
        Assert.Equal(0, dane.aktualnaIloscZombie);
    }

    [Fact]
    public void J13_ReachingTheGoalLoadsTheNextLevelThenGameDone()
    {
        Start();
        // Level.Goal points end the level: the UI is hidden, the completion and fade animations
        // start, and scene 1 is active after 2.02 seconds.
        for (int i = 0; i < Level.Goal; i++) l.levels.dodajPunkt();
        Assert.False(l.ui.activeSelf);
        Assert.True(l.lvlCompleted.GetCurrentAnimatorStateInfo(0).IsName("anim_lvlCompleted"));
        Assert.True(dane.koniecGryAnim.GetCurrentAnimatorStateInfo(0).IsName("sciemniaObraz"));
        Engine.Run(2.02f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.04f);
        // Reaching the goal again on scene 1 shows GAME DONE, and scene 0 is active again 1.5
        // seconds later.
        for (int i = 0; i < Level.Goal; i++) l.levels.dodajPunkt();
        Engine.Run(2.02f);
        Assert.Equal("GAME DONE.", l.lvlCompleted.GetComponent<Text>().text);
        Engine.Run(1.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void J14_ASpawnPointPlacesUnitsInBursts()
    {
        Start(Kind.MCSkins1);
        spawnPoint sp = l.spawns[Kind.MCSkins1];
        // The cap is raised to 5 so that only timing limits spawning.
        sp.maxIloscJednostek = 5;
        // The first unit appears between 0.9 and 1.1 seconds at (0, 0, 15), linked to its spawn
        // point and wearing one of textures 2 to 5 of postacieTex.
        Engine.Run(0.9f);
        Assert.Empty(Enemies);
        Engine.Run(0.2f);
        przeciwnikCtrl e = Enemies.Single();
        Assert.Equal(new Vector3(0, 0, 15).ToString(), e.transform.position.ToString());
        Assert.Same(sp, e.sp);
        Assert.Contains(e.mr.material.mainTexture, sp.postacieTex.Skip(2).Take(4));
        // Five seconds later there are 2 units, still 2 after 9.5 more seconds, and 3 within one
        // more second, so units come in bursts separated by a pause.
        Engine.Run(5f);
        Assert.Equal(2, sp.aktualnaIloscJednostek);
        Engine.Run(9.5f);
        Assert.Equal(2, sp.aktualnaIloscJednostek);
        Engine.Run(1f);
        Assert.Equal(3, sp.aktualnaIloscJednostek);
    }

    [Fact]
    public void J15_TheDoorOpensWhileThePlayerIsInside()
    {
        Start();
        // Walking left for 2 seconds takes the player into the doorway at x between -12 and -9.
        // While the player is inside, the door faces -x and both box colliders are off.
        Cmd("stick -1 0");
        Engine.Run(2f);
        Assert.InRange(l.player.transform.position.x, -12, -9);
        Assert.Equal(-1, l.door.drzwi.transform.TransformDirection(Vector3.forward).x, 3);
        Assert.False(l.door.bc1.enabled || l.door.bc2.enabled);
        // Walking back right for 2 seconds turns the door to face +z and switches both colliders
        // on again.
        Cmd("stick 1 0");
        Engine.Run(2f);
        Assert.Equal(1, l.door.drzwi.transform.TransformDirection(Vector3.forward).z, 3);
        Assert.True(l.door.bc1.enabled && l.door.bc2.enabled);
    }

    [Fact]
    public void J16_ANewBlockSnapsToItsNeighbour()
    {
        Start();
        // A stone block created at z 7.5 is moved to z 6.5 on the next step; x and y stay the
        // same.
        GameObject block = Object.Instantiate(Resources.Load("szescianyDoBudowania/c_kamien"), new Vector3(8, 1.25f, 7.5f), Quaternion.identity) as GameObject;
        Engine.Step();
        Assert.Equal(new Vector3(8, 1.25f, 6.5f).ToString(), block.transform.position.ToString());
    }

    [Fact]
    public void J17_ADraggedItemFollowsThePointerAndGoesBackToItsSlot()
    {
        Start();
        systemDragAndDrop item = l.items1.GetChild(0).GetChild(0).GetChild(0).GetComponent<systemDragAndDrop>();
        PointerEventData pointer = new PointerEventData { position = new Vector2(120, 80) };
        // Beginning a drag moves the item directly under its root and turns off raycast blocking,
        // so raycasts pass through it.
        item.OnBeginDrag(pointer);
        Assert.Same(item.transform.root, item.transform.parent);
        Assert.False(item.GetComponent<CanvasGroup>().blocksRaycasts);
        // Dragging puts the item at the pointer's position.
        item.OnDrag(pointer);
        Assert.Equal(new Vector3(120, 80, 0).ToString(), item.transform.position.ToString());
        // Ending the drag with no drop target puts the item back in its slot at local zero and
        // restores raycast blocking.
        item.OnEndDrag(pointer);
        Assert.Same(l.items1.GetChild(0).GetChild(0), item.transform.parent);
        Assert.Equal(Vector3.zero.ToString(), item.transform.localPosition.ToString());
        Assert.True(item.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void J18_ADroppedItemPlacesItsBlockThatIsTurnedAndSubmittedOrCancelled()
    {
        Start();
        // Screen point of the ground spot (8, 0, 8). The invariant culture keeps a dot as the
        // decimal separator in the command text on any locale.
        Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(8, 0, 8));
        Cmd(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag c_kamien {0} {1}", at.x, at.y));
        GameObject block = dane.stworzonyItem;
        // The dropped stone is created, snapped to (8, 1.25, 6.5), and the edit panel opens at the
        // block's screen position.
        Assert.Equal("c_kamien(Clone)", block.name);
        Assert.Equal(new Vector3(8, 1.25f, 6.5f).ToString(), block.transform.position.ToString());
        Assert.True(l.panel.gameObject.activeSelf);
        Assert.Equal(Camera.main.WorldToScreenPoint(block.transform.position).ToString(), l.panel.transform.position.ToString());
        // right turns the block's forward direction from +z to +x, and two lefts then turn it to
        // -x, so each command is a quarter turn.
        Cmd("right");
        Assert.Equal(1, block.transform.TransformDirection(Vector3.forward).x, 3);
        Cmd("left");
        Cmd("left");
        Assert.Equal(-1, block.transform.TransformDirection(Vector3.forward).x, 3);
        // Submit closes the panel and spends one block, so 500 becomes 499 both in PlayerPrefs and
        // on the slot label.
        Cmd("submit");
        Assert.False(l.panel.gameObject.activeSelf);
        Assert.Equal(499, PlayerPrefs.GetInt("c_kamien_count"));
        Assert.Equal("499", Label(l.items1, 0));

        Cmd(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag c_kamien {0} {1}", at.x, at.y));
        GameObject second = dane.stworzonyItem;
        // Cancel destroys only the new block, keeps the submitted one and leaves the count at 499.
        Cmd("cancel");
        Assert.True(second == null && block != null);
        Assert.False(l.panel.gameObject.activeSelf);
        Assert.Equal(499, PlayerPrefs.GetInt("c_kamien_count"));
    }
}
