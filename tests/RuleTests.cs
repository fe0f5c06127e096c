/*
 * Pins the single rules that the job tests rest on, one class per game class: how Enemy judges and
 * rolls combos and takes hits, how InputHelper turns held buttons into one-frame states, how
 * PlayerController guards hurts, lives and the multiplier, and when EndGame may declare victory.
 * Each fact loads the scene through World and drives it frame by frame. It reaches private fields
 * through ForestScene.Set and World.Get, and a private method through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using Object = UnityEngine.Object;
using Name = InputHelper.InputName;

/// <summary>
/// The rules, branches and error paths that the jobs rest on, grouped by class.
/// </summary>
public class EnemyRules
{
    [Fact]
    public void CanAttackWantsTheSameButtonsInAnyOrder()
    {
        var skeleton = World.Load().skeleton.GetComponent<Enemy>();
        // One of the two buttons is not yet an answer; three with one extra fail; both, in either
        // order, succeed; a wrong button among two fails.
        Assert.Equal(Enemy.AttackCheck.NONE, skeleton.CanAttack(new List<Name> { Name.A }));
        Assert.Equal(Enemy.AttackCheck.FAILED, skeleton.CanAttack(new List<Name> { Name.A, Name.B, Name.X }));
        Assert.Equal(Enemy.AttackCheck.SUCCESS, skeleton.CanAttack(new List<Name> { Name.B, Name.A }));
        Assert.Equal(Enemy.AttackCheck.FAILED, skeleton.CanAttack(new List<Name> { Name.A, Name.X }));
    }

    [Fact]
    public void RandomCombosHoldDistinctButtonsAdjacentPairsAndNeverRepeat()
    {
        var slime = World.Load().slime.GetComponent<Enemy>();
        World.Run(0.1f);
        // GenerateRandomInputs is private, so Roll invokes it and reads back the combo it stored
        // in inputRequired.
        MethodInfo generate = typeof(Enemy).GetMethod("GenerateRandomInputs", BindingFlags.Instance | BindingFlags.NonPublic);
        Name[] Roll(int amount)
        {
            generate.Invoke(slime, new object[] { amount });
            return World.Get<Name[]>(slime, "inputRequired");
        }

        for (int i = 0; i < 20; i++)
        {
            // Four distinct buttons out of four means a four-button combo uses each button once.
            Assert.Equal(4, Roll(4).Distinct().Count());
            Name[] pair = Roll(2);
            // A two-button combo pairs a button with one of its adjacent buttons.
            Assert.Contains(pair[1], InputHelper.GetAdjacentsInput(pair[0]));
            Name before = Roll(1)[0];
            // A one-button roll always differs from the one before it.
            Assert.NotEqual(before, Roll(1)[0]);
        }
    }

    [Fact]
    public void AttackDestroysAnUngroundedEnemyAndRerollsOneWithLivesLeft()
    {
        var scene = World.LoadReady();
        Enemy monolith = Object.FindObjectsOfType<Enemy>().First(e => e.transform.parent == scene.monoliths.transform);
        // A monolith dies at its first attack; after a frame it is gone and one monolith child is
        // left.
        Assert.True(monolith.Attack(World.Player));
        World.Run(0.1f);
        Assert.True(monolith == null);
        Assert.Equal(1, scene.monoliths.transform.childCount);

        var skeleton = scene.skeleton.GetComponent<Enemy>();
        // With two lives the skeleton survives the hit, stays enabled and gets a new combo, so its
        // old A B no longer succeeds.
        ForestScene.Set(skeleton, "lifeAmount", 2);
        Assert.False(skeleton.Attack(World.Player));
        Assert.True(skeleton.enabled);
        Assert.Equal(Enemy.AttackCheck.FAILED, skeleton.CanAttack(new List<Name> { Name.A, Name.B }));
    }

    [Fact]
    public void AnEnemyWithTimeBeforeHitHurtsOnlyAfterThatMuchContact()
    {
        var scene = World.LoadReady();
        World.Place(scene.player, 43f, 2f);
        // The brute at (43, 2) is touched from the start; the hit comes after 0.4 s and by 0.6 s
        // of contact.
        World.Run(0.4f);
        Assert.Equal(3, World.Player.life);
        World.Run(0.2f);
        Assert.Equal(2, World.Player.life);
    }
}

public class InputHelperRules
{
    [Fact]
    public void PressedAndReleasedLastOneFrameAndAnUnpluggedPadReadsNotPressed()
    {
        World.Load();
        // Load connects only pad one, so the A held on pad two reads NOT_PRESSED.
        GamePad.Held[0].Add("A");
        GamePad.Held[1].Add("A");
        Engine.Frame();
        // Holding steps PRESSED, then HELD; letting go steps RELEASED, then NOT_PRESSED, so
        // PRESSED and RELEASED last one frame each.
        Assert.Equal(InputHelper.InputState.PRESSED, InputHelper.GetButtonState(0, Name.A));
        Assert.Equal(InputHelper.InputState.NOT_PRESSED, InputHelper.GetButtonState(1, Name.A));
        Engine.Frame();
        Assert.Equal(InputHelper.InputState.HELD, InputHelper.GetButtonState(0, Name.A));
        GamePad.Held[0].Clear();
        Engine.Frame();
        Assert.Equal(InputHelper.InputState.RELEASED, InputHelper.GetButtonState(0, Name.A));
        Engine.Frame();
        Assert.Equal(InputHelper.InputState.NOT_PRESSED, InputHelper.GetButtonState(0, Name.A));
    }
}

public class PlayerControllerRules
{
    [Fact]
    public void HurtIsIgnoredWhileInvulnerableOrDashingUnlessBypassed()
    {
        var scene = World.LoadReady();
        var skeleton = scene.skeleton.GetComponent<Enemy>();
        // The first hurt lands and starts invulnerability, so the second is ignored.
        Assert.True(World.Player.HurtPlayer(skeleton));
        Assert.False(World.Player.HurtPlayer(skeleton));
        // By 3.1 s the invulnerability is over, but a dash still blocks a hurt unless the bypass
        // flag is passed.
        World.Run(3.1f);
        ForestScene.Set(World.Player, "playerState", PlayerController.PlayerState.DASHING);
        Assert.False(World.Player.HurtPlayer(skeleton));
        Assert.True(World.Player.HurtPlayer(skeleton, true));
        Assert.Equal(1, World.Player.life);
    }

    [Fact]
    public void AddLifeStopsAtThree()
    {
        World.LoadReady();
        // Life starts at 3, so adding one leaves it there.
        World.Player.AddLife();
        Assert.Equal(3, World.Player.life);
    }

    [Fact]
    public void MultiplierStaysWithinOneAndSixteenAndTheComboTextTakesItsColour()
    {
        var scene = World.LoadReady();
        var texts = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            World.Player.IncreaseMultiplier();
            texts.Add(scene.comboText.text);
        }
        // Substring cuts the 8 characters of "<color=#" and the 8 of "</color>": from the
        // 25-character "<color=#DDDDDD>x2</color>" that leaves "DDDDDD>x2"; the fifth raise stays
        // at x16.
        Assert.Equal(new[] { "DDDDDD>x2", "00FF00>x4", "FFFF00>x8", "FF9900>x16", "FF9900>x16" }, texts.Select(t => t.Substring(8, t.Length - 16)));
        // Five cuts from x16 go to 8, 4, 2, 1 and 1, and at x1 the text hides.
        for (int i = 0; i < 5; i++)
        {
            World.Player.DecreaseMultiplier();
        }
        Assert.False(scene.comboText.gameObject.activeSelf);
        World.Player.IncreaseMultiplier();
        Assert.Equal("<color=#DDDDDD>x2</color>", scene.comboText.text);
    }
}

public class EndGameRules
{
    [Fact]
    public void NoVictoryWhileAMonolithStands()
    {
        var scene = World.Load();
        // Only one monolith is destroyed; the one left standing blocks victory even a second after
        // play is ready.
        Object.Destroy(Object.FindObjectsOfType<Enemy>().First(e => e.transform.parent == scene.monoliths.transform).gameObject);
        World.RunUntil(() => EndGame.Ready, 14f);
        World.Run(1f);
        Assert.True(EndGame.Ready);
        Assert.False(scene.themes[2].enabled);
    }
}
