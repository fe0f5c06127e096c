/*
 * Plays each of the game's twenty jobs in the forest scene that World builds, one fact per job,
 * and checks it only through what the scene shows: positions, active flags, UI text and fill
 * amounts, sounds written to World.Output, and motor values left in GamePad. Most facts start from
 * World.Load, or from World.LoadReady, which also waits out the intro. Time then passes through
 * World.Run and World.RunUntil at sixty frames per second, and input comes from GamePad fields set
 * before running. Private state is read with World.Get and written with ForestScene.Set, which
 * reaches a case without playing up to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each job of the game, played through the forest scene.
/// </summary>
public class JobTests
{
    [Fact]
    public void Job01_IntroShowsTheCityThenPlayStartsWhenReady()
    {
        var scene = World.Load();
        GamePad.LeftStickY[0] = 1f;
        // Run(2.9) is 174 frames; the city view must still be up then, and it must be gone by 3.1
        // s.
        World.Run(2.9f);
        Assert.True(scene.cityCamera.activeSelf);
        World.Run(0.2f);
        Assert.False(scene.cityCamera.activeSelf);
        // At 12.9 s the intro is still running, so the stick held from the start must not have
        // moved the player; by 13.2 s play has started and the same held stick moves it at once.
        World.Run(9.8f);
        Assert.False(EndGame.Ready);
        Assert.Equal(0f, scene.player.transform.position.x);
        World.Run(0.3f);
        Assert.True(EndGame.Ready);
        Assert.True(scene.player.transform.position.x > 0f);
    }

    [Fact]
    public void Job02_PlayerFollowsTheStickAndFacesTheWayItWalks()
    {
        var scene = World.LoadReady();
        GamePad.LeftStickY[0] = 1f;
        GamePad.LeftStickX[0] = 1f;
        // With the stick at (1, 1) for one second, each world axis moves about 6 units: stick Y
        // drives +x and stick X drives -z, and the diagonal is not slowed to the straight-line
        // speed.
        World.Run(1f);
        Vector3 position = scene.player.transform.position;
        World.AssertNear(6f, position.x, 0.2f);
        World.AssertNear(-6f, position.z, 0.2f);
        World.AssertNear(0f, position.y);
        // Facing is the normalised walk direction, (0.707, 0, -0.707).
        World.AssertNear(0.707f, scene.player.transform.forward.x);
        World.AssertNear(-0.707f, scene.player.transform.forward.z);

        // A second player walks with its own pad's stick, and the first does not move with it.
        var second = World.SecondPlayer();
        GamePad.LeftStickX[0] = GamePad.LeftStickY[0] = 0f;
        // Starting from -10, one second with only pad two's stick up brings the second player to
        // about -4, the same 6 units per second.
        GamePad.LeftStickY[1] = 1f;
        World.Run(1f);
        World.AssertNear(position.x, scene.player.transform.position.x);
        World.AssertNear(-4f, second.transform.position.x, 0.2f);
    }

    [Fact]
    public void Job03_EnemyInVisionRangeShowsItsCombo()
    {
        var scene = World.LoadReady();
        // comboPanel is private on Enemy, so it is read by reflection.
        var panel = World.Get<GameObject>(scene.skeleton.GetComponent<Enemy>(), "comboPanel");
        Assert.False(panel.activeSelf);
        // x 17 is inside the skeleton's vision range and x 0 is outside it.
        World.Place(scene.player, 17f, 0f);
        World.Run(0.1f);
        Assert.True(panel.activeSelf);
        Assert.Equal("<sprite name=\"gamepad_A_xb\"> <sprite name=\"gamepad_B_xb\">", panel.GetComponent<TextMeshProUGUI>().text);
        // The panel turns toward the camera, so its forward tilt matches the camera's.
        World.AssertNear(Camera.main.transform.forward.y, panel.transform.forward.y);
        World.Place(scene.player, 0f, 0f);
        World.Run(0.1f);
        Assert.False(panel.activeSelf);

        // The slime's combo is rolled at start: one button, and the colour of one button.
        Assert.Single(World.Get<InputHelper.InputName[]>(scene.slime.GetComponent<Enemy>(), "inputRequired"));
        Assert.Equal(new Color(1.188679f, 1.188679f, 1.188679f), World.Get<Renderer>(scene.slime.GetComponent<Enemy>(), "colorLayer").material.GetColor("_EmissionColor"));
    }

    [Fact]
    public void Job04_TheRightComboDashesAndKills()
    {
        var scene = World.LoadReady();
        var skeleton = scene.skeleton.GetComponent<Enemy>();
        // At x 18 the skeleton's panel is up, so the press below goes to it; Press holds B and A
        // in the same frames, so the order they are listed in does not matter.
        World.Place(scene.player, 18f, 0f);
        World.Run(0.1f);
        World.Press("B", "A");
        Assert.True(World.RunUntil(() => !skeleton.enabled, 1f));
        Assert.Equal(LayerMask.NameToLayer("Dead"), scene.skeleton.layer);
        Assert.Equal("100", scene.scoreText.text);
        Assert.Contains("sound slash", World.Output.ToString());
        // A kill rumbles the left motor at 4, and the dash carries the player past x 20.
        Assert.Equal(4f, GamePad.LeftMotor[0]);
        Assert.True(scene.player.transform.position.x > 20f);
    }

    [Fact]
    public void Job05_AWrongComboDashesAndHurtsEvenWhileInvulnerable()
    {
        var scene = World.LoadReady();
        // At (38, 2) the brute is the target, and a lone Y does not match its combo.
        World.Place(scene.player, 38f, 2f);
        World.Run(0.1f);
        ForestScene.Set(World.Player, "invulnerabilityTimer", 3f);
        World.Press("Y");
        Assert.True(World.RunUntil(() => World.Player.life == 2, 1f));
        Assert.Contains("sound impact", World.Output.ToString());
        Assert.DoesNotContain("sound slash", World.Output.ToString());
        Assert.True(scene.brute.GetComponent<Enemy>().enabled);
    }

    [Fact]
    public void Job06_TenthKillDoublesTheMultiplierTimeHalvesItAndAHurtResetsIt()
    {
        var scene = World.LoadReady();
        // killSpree 9 with the target set makes the next Attack the tenth kill without playing the
        // fights.
        ForestScene.Set(World.Player, "killSpree", 9);
        ForestScene.Set(World.Player, "target", scene.skeleton.GetComponent<Enemy>());
        World.Player.Attack();
        Assert.Equal("<color=#DDDDDD>x2</color>", scene.comboText.text);
        // The x2 is still shown at 9.5 s and gone by 10.1 s, when the combo time runs out and
        // halves x2 to x1, which hides the text.
        World.Run(9.5f);
        Assert.True(scene.comboText.gameObject.activeSelf);
        World.Run(0.6f);
        Assert.False(scene.comboText.gameObject.activeSelf);

        // From x1, two raises give x4; a hurt then drops it, so the text hides.
        World.Player.IncreaseMultiplier();
        World.Player.IncreaseMultiplier();
        Assert.Equal("<color=#00FF00>x4</color>", scene.comboText.text);
        Assert.True(World.Player.HurtPlayer(scene.brute.GetComponent<Enemy>()));
        Assert.False(scene.comboText.gameObject.activeSelf);
    }

    [Fact]
    public void Job07_EnemyChasesWhatItSeesAndForgetsAfterFiveSeconds()
    {
        var scene = World.LoadReady();
        Transform skeleton = scene.skeleton.transform;
        // From x 15 the player is seen, and one second later the skeleton has walked to about x
        // 22.
        World.Place(scene.player, 15f, 0f);
        World.Run(1f);
        World.AssertNear(22f, skeleton.position.x, 0.1f);
        // Once the player is out of sight at x -40, the skeleton keeps moving for four seconds, to
        // below x 15, and by 5.5 s it holds still.
        World.Place(scene.player, -40f, 0f);
        World.Run(4f);
        Assert.True(skeleton.position.x < 15f);
        World.Run(1.5f);
        float stopped = skeleton.position.x;
        World.Run(1f);
        Assert.Equal(stopped, skeleton.position.x);

        // With walkSpeed 0 it stays put, even in sight.
        scene.brute.GetComponent<Enemy>().walkSpeed = 0f;
        // The brute stays at its start, x 44, though the player at (38, 2) is in sight.
        World.Place(scene.player, 38f, 2f);
        World.Run(1f);
        World.AssertNear(44f, scene.brute.transform.position.x);
    }

    [Fact]
    public void Job08_SlimeMovesOnlyInTheAir()
    {
        var scene = World.LoadReady();
        var slime = scene.slime.GetComponent<BlobEnemy>();
        World.Place(scene.player, 36f, -9f);
        Vector3 start = slime.transform.position, last = start;
        // 180 frames is three seconds, and over them the slime must move more than one unit in
        // all.
        for (int i = 0; i < 180; i++)
        {
            // The state is read before the frame it governs, so a frame that began in any state
            // but AIR must leave the slime where it was.
            string state = World.Get<object>(slime, "jumpState").ToString();
            Engine.Frame();
            if (state != "AIR")
            {
                Assert.Equal(last, slime.transform.position);
            }
            last = slime.transform.position;
        }
        Assert.True((last - start).sqrMagnitude > 1f);
    }

    [Fact]
    public void Job09_ContactCostsALifeThenInvulnerabilityAndAtZeroTheGameIsOver()
    {
        var scene = World.LoadReady();
        // At x 23 the player touches the skeleton, and the hit must land within half a second.
        World.Place(scene.player, 23f, 0f);
        Assert.True(World.RunUntil(() => World.Player.life == 2, 0.5f));
        Assert.Contains("sound impact", World.Output.ToString());
        Assert.Contains("sound beasthit", World.Output.ToString());
        // A hit rumbles the left motor at 10 and shows the empty sprite on hearts[2].
        Assert.Equal(10f, GamePad.LeftMotor[0]);
        Assert.Same(scene.heartEmpty, scene.hearts[2].sprite);
        // After 1.2 s the player has been pushed back below x 10.
        World.Run(1.2f);
        Assert.True(scene.player.transform.position.x < 10f);

        // 1.7 s after the hit the player is still invulnerable, so standing on the skeleton costs
        // nothing.
        World.Place(scene.player, scene.skeleton.transform.position.x, 0f);
        World.Run(0.5f);
        Assert.Equal(2, World.Player.life);

        // Two seconds away put the hit more than three seconds back, so the next contact counts;
        // at life 1 it ends the game and EndGame.Ready goes back to false.
        World.Place(scene.player, -20f, 0f);
        World.Run(2f);
        World.Player.life = 1;
        World.Place(scene.player, scene.skeleton.transform.position.x, 0f);
        World.Run(0.1f);
        Assert.Equal(0, World.Player.life);
        Assert.False(EndGame.Ready);
        // The countdown is over too: running out now does not end the run a second time.
        ForestScene.Set(scene.city.GetComponent<EndGame>(), "life", 0.1f);
        // In Job12 this same countdown turns the city camera on, because there it is the first
        // ending.
        World.Run(0.2f);
        Assert.False(scene.cityCamera.activeSelf);
        World.Run(5f);
        // Five seconds later the post-processing volume is at full weight, and within four more
        // the scene reloads as a new ForestScene.
        Assert.Equal(1f, World.Get<PostProcessVolume>(scene.city.GetComponent<EndGame>(), "volume").weight);
        Assert.True(World.RunUntil(() => World.Scene != scene, 4f));
    }

    [Fact]
    public void Job10_DestroyedMonolithRevealsAHeartThatGivesALife()
    {
        var scene = World.LoadReady();
        World.Player.life = 2;
        // Destroying the object that carries HeartApparition reveals the heart one frame later.
        Object.Destroy(Object.FindObjectsOfType<HeartApparition>()[0].gameObject);
        World.Run(0.1f);
        Assert.True(scene.heart.activeSelf);
        Vector3 position = scene.heart.transform.position, forward = scene.heart.transform.forward;
        // Over half a second the heart both bobs, so its height changes, and turns, so its facing
        // changes.
        World.Run(0.5f);
        Assert.NotEqual(position.y, scene.heart.transform.position.y);
        Assert.NotEqual(forward.x, scene.heart.transform.forward.x);

        // At x 60 the player reaches the heart: life goes from 2 to 3, and the heart is destroyed,
        // which Unity's == null reports.
        World.Place(scene.player, 60f, 0f);
        World.Run(0.1f);
        Assert.Equal(3, World.Player.life);
        Assert.True(scene.heart == null);
        Assert.Contains("sound collectbonus", World.Output.ToString());
    }

    [Fact]
    public void Job11_SpawnerMakesAnEnemyEverySixToNineSecondsNearPlayerOne()
    {
        // Load, not LoadReady, because the spawner already runs during the intro.
        var scene = World.Load();
        int before = Object.FindObjectsOfType<Enemy>().Length;
        // The first spawn comes after six seconds and by 9.1 s, just past the nine-second top of
        // its window.
        Assert.True(World.RunUntil(() => Object.FindObjectsOfType<Enemy>().Length > before, 9.1f));
        Assert.True(Time.time > 6f);
        // One more tenth of a second lets the new enemy start and roll its combo.
        World.Run(0.1f);
        Enemy spawned = Object.FindObjectsOfType<Enemy>().Last();
        Assert.Equal(42f, spawned.transform.position.z);
        Assert.InRange(spawned.inputAmount, 1, 4);
        Assert.Equal(spawned.inputAmount, World.Get<InputHelper.InputName[]>(spawned, "inputRequired").Length);
        // Walk speed is a base of 3 for a slime and 2 otherwise, plus 0.2 to 0.6.
        float walkSpeed = spawned is BlobEnemy ? 3f : 2f;
        Assert.InRange(spawned.walkSpeed, walkSpeed + 0.2f, walkSpeed + 0.6f);

        // With player one at x -200, no second enemy comes in ten seconds, longer than the widest
        // interval, so spawning depends on where player one is.
        World.Place(scene.player, -200f, 0f);
        Assert.False(World.RunUntil(() => Object.FindObjectsOfType<Enemy>().Length > before + 1, 10f));
    }

    [Fact]
    public void Job12_CityRunsOutThenDefeat()
    {
        var scene = World.Load();
        var endGame = scene.city.GetComponent<EndGame>();
        // City life drains over 240 seconds: after 3.5 s the bar reads 1 - 3.5/240, about 0.9854.
        World.Run(3.5f);
        World.AssertNear(1f - 3.5f / 240f, scene.cityLife.fillAmount, 0.002f);
        // life counts seconds, so 0.5 left runs out within the next 0.6.
        ForestScene.Set(endGame, "life", 0.5f);
        World.Run(0.6f);
        Assert.True(scene.cityCamera.activeSelf);
        // On defeat themes[3] plays in place of the forest theme, themes[0].
        Assert.True(scene.themes[3].enabled);
        Assert.False(scene.themes[0].enabled);
        // Six seconds on, the volume is at full weight and the vignette is past 10; within three
        // more the scene reloads.
        World.Run(6f);
        Assert.Equal(1f, World.Get<PostProcessVolume>(endGame, "volume").weight);
        Assert.True(World.Get<Vignette>(endGame, "vignette").intensity.value > 10f);
        Assert.True(World.RunUntil(() => World.Scene != scene, 3f));
    }

    [Fact]
    public void Job13_VictoryOnceReadyWithEveryMonolithDestroyed()
    {
        var scene = World.Load();
        // Each Enemy parented to the monoliths object counts as a monolith.
        foreach (Enemy monolith in Object.FindObjectsOfType<Enemy>().Where(e => e.transform.parent == scene.monoliths.transform))
        {
            Object.Destroy(monolith.gameObject);
        }
        // At 10 s the monoliths are gone but the intro is not over, so victory waits for Ready.
        World.Run(10f);
        Assert.Equal(0, scene.monoliths.transform.childCount);
        Assert.False(scene.themes[2].enabled);
        // Victory starts within four more seconds, playing themes[2] and showing the city.
        Assert.True(World.RunUntil(() => scene.themes[2].enabled, 4f));
        Assert.True(scene.cityCamera.activeSelf);
        var endGame = scene.city.GetComponent<EndGame>();
        // Once victory has begun, the city running out does not bring defeat.
        ForestScene.Set(endGame, "life", 0.1f);
        World.Run(6f);
        Assert.False(scene.themes[3].enabled);
        Assert.True(World.Get<Light>(endGame, "sunLight").intensity > 1f);
        Assert.NotEqual(default, World.Get<Renderer>(endGame, "bossRenderer").material.GetColor("_EmissionColor"));
        // The victory sequence reloads the scene within 18 seconds.
        Assert.True(World.RunUntil(() => World.Scene != scene, 18f));
    }

    [Fact]
    public void Job14_PlayerUIShowsScoreComboHeartsCityAndDistance()
    {
        var scene = World.Load();
        var second = World.SecondPlayer();
        World.RunUntil(() => EndGame.Ready, 14f);
        // The panel shows its own player: a second player's multiplier goes to that player's own.
        int secondMultiplier = 1;
        second.OnComboEvent += multiplier => secondMultiplier = multiplier;
        second.IncreaseMultiplier();
        Assert.Equal(2, secondMultiplier);
        Assert.False(scene.comboText.gameObject.activeSelf);
        // With the target set, Attack kills the skeleton at once, for 100 points.
        ForestScene.Set(World.Player, "target", scene.skeleton.GetComponent<Enemy>());
        World.Player.Attack();
        Assert.Equal("100", scene.scoreText.text);
        World.Player.IncreaseMultiplier();
        Assert.Equal("<color=#DDDDDD>x2</color>", scene.comboText.text);
        World.Run(1f);
        // After one second the combo bar reads 0.9, so a combo lasts ten seconds, the same span in
        // which Job06 sees it expire.
        World.AssertNear(0.9f, scene.comboTime.fillAmount);
        // About 14 s have passed by now, and 1 - 14/240 is about 0.942.
        Assert.InRange(scene.cityLife.fillAmount, 0.9f, 0.95f);

        World.Place(scene.player, 60f, 0f);
        World.Run(0.1f);
        // At x 60 the distance bar reads 1 - 30/110, about 0.727, and the icon sits at 200 × 0.727
        // - 110, about 35.5.
        World.AssertNear(1f - 30f / 110f, scene.distanceCity.fillAmount);
        var icon = World.Get<Image>(Object.FindObjectsOfType<PlayerUI>()[0], "playerIcon");
        World.AssertNear(200f * (1f - 30f / 110f) - 110f, icon.transform.localPosition.x);

        World.Player.HurtPlayer(scene.skeleton.GetComponent<Enemy>());
        // One hurt empties only the last heart.
        Assert.Equal(new[] { scene.heartFull, scene.heartFull, scene.heartEmpty }, scene.hearts.Select(h => h.sprite));
    }

    [Fact]
    public void Job15_ZonesSwapThemesShowTheirTargetAndTheEagleCriesOnce()
    {
        var scene = World.LoadReady();
        // At x 52 the zone swaps the forest theme, themes[0], for themes[1].
        World.Place(scene.player, 52f, 0f);
        World.Run(0.1f);
        Assert.False(scene.themes[0].enabled);
        Assert.True(scene.themes[1].enabled);
        // Going out to x 58 and back to 52 swaps it back.
        World.Place(scene.player, 58f, 0f);
        World.Run(0.1f);
        World.Place(scene.player, 52f, 0f);
        World.Run(0.1f);
        Assert.True(scene.themes[0].enabled);
        Assert.False(scene.themes[1].enabled);

        // x 30 is inside the zone that shows its target; x 20 is outside it.
        World.Place(scene.player, 30f, 0f);
        World.Run(0.1f);
        Assert.True(scene.zoneTarget.activeSelf);
        World.Place(scene.player, 20f, 0f);
        World.Run(0.1f);
        Assert.False(scene.zoneTarget.activeSelf);

        // Two trips into the area at x 6 must give one eagle cry, not two.
        for (int i = 0; i < 2; i++)
        {
            World.Place(scene.player, 6f, 0f);
            World.Run(0.1f);
            World.Place(scene.player, 0f, 0f);
            World.Run(0.1f);
        }
        Assert.Single(World.Output.ToString().Split('\n'), line => line.EndsWith("sound eagle"));
    }

    [Fact]
    public void Job16_AKeyPlaysOneOfItsClipsOnAnIdlePooledSource()
    {
        var scene = World.Load();
        World.Run(0.1f);
        var selector = scene.player.GetComponent<AudioSelector>();
        // Play starts one of the key's clips on an idle source and returns that source.
        AudioSource first = selector.Play("slash");
        Assert.True(first.isPlaying);
        Assert.Equal("slash", first.clip.name);
        // The first source is still playing, so another is taken.
        AudioSource second = selector.Play("impact");
        Assert.NotSame(first, second);
        // After 1.2 s the slash has finished and its source is idle, so it is the first one
        // reused.
        World.Run(1.2f);
        Assert.Same(first, selector.Play("collectbonus"));
        // Pitch and volume are each rolled between 0.9 and 1.1 on every play.
        for (int i = 0; i < 20; i++)
        {
            AudioSource source = selector.Play("slash");
            Assert.InRange(source.pitch, 0.9f, 1.1f);
            Assert.InRange(source.volume, 0.9f, 1.1f);
        }
        Assert.Throws<KeyNotFoundException>(() => selector.Play("unknown"));
    }

    [Fact]
    public void Job17_RumbleRunsForItsDurationAndANewCallReplacesIt()
    {
        var scene = World.Load();
        World.Run(0.1f);
        VibrationHandler.Vibrate(0.5f, 10f, 10f);
        Assert.Equal(10f, GamePad.LeftMotor[0]);
        World.Run(0.2f);
        // At 0.2 s a new call replaces the first: 0.25 s later, at 0.45 s, the motors are already
        // off, though the first call would have run to 0.5 s.
        VibrationHandler.Vibrate(0.2f, 4f, 3f);
        Assert.Equal(3f, GamePad.RightMotor[0]);
        World.Run(0.25f);
        Assert.Equal(0f, GamePad.LeftMotor[0]);

        GameObject mainCamera = Camera.main.gameObject;
        VibrationHandler.Vibrate(1f, 5f, 5f);
        // Turning off the camera that carries the handler stops the rumble at once, and it stays
        // off.
        mainCamera.SetActive(false);
        Assert.Equal(0f, GamePad.LeftMotor[0]);
        World.Run(0.1f);
        Assert.Equal(0f, GamePad.LeftMotor[0]);

        // With the main camera destroyed, Vibrate returns null and logs a warning.
        Object.Destroy(mainCamera);
        World.Run(0.1f);
        Assert.Null(VibrationHandler.Vibrate(1f, 5f, 5f));
        Assert.Contains("warning: Vibration Handler from Camera missing", World.Output.ToString());
    }

    [Fact]
    public void Job18_CandleFlickersWithinItsBoundsAndMiniMonolithsCircle()
    {
        World.Load();
        var candle = Object.FindObjectsOfType<CandlesTorch>()[0].GetComponent<Light>();
        var ring = Object.FindObjectsOfType<MoveMiniMonolith>()[0];
        var intensities = new HashSet<float>();
        // Angle in degrees of a mini monolith around x 100, z 0 in the ground plane.
        Func<GameObject, double> angle = mini => Math.Atan2(mini.transform.position.z, mini.transform.position.x - 100f) * 180 / Math.PI;
        double first = angle(ring.minimonolith1), second = angle(ring.minimonolith2);
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            Assert.InRange(candle.intensity, 1f, 3f);
            intensities.Add(candle.intensity);
        }
        // More than ten distinct intensities in sixty frames means the light flickers rather than
        // holding one value.
        Assert.True(intensities.Count > 10);
        // Over that second one turns 50 degrees one way and the other 30 degrees the other way.
        World.AssertNear(-50f, (float)(angle(ring.minimonolith1) - first), 0.5f);
        World.AssertNear(30f, (float)(angle(ring.minimonolith2) - second), 0.5f);
        // The squared distance from the centre must be at most 16.1, that is, within about 4
        // units.
        World.AssertNear(4f, new Vector2(ring.minimonolith1.transform.position.x - 100f, ring.minimonolith1.transform.position.z).sqrMagnitude, 12.1f);
    }

    [Fact]
    public void Job19_EachFrameTheMainCameraRendersDepthForTheOutline()
    {
        World.Load();
        // Load has already run one frame and depth is still off; the next frame turns it on.
        Assert.Equal(DepthTextureMode.None, Camera.main.depthTextureMode);
        Engine.Frame();
        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
    }

    [Fact]
    public void Job20_TheCurvesOfTheFadesAndTheDashRunFromZeroToOne()
    {
        foreach (Func<float, float> curve in new Func<float, float>[] { Easing.Cubic.In, Easing.Exponential.Out })
        {
            // Each curve starts at 0, ends at 1 and lies strictly between them at the midpoint.
            Assert.Equal(0f, curve(0f));
            Assert.Equal(1f, curve(1f));
            Assert.InRange(curve(0.5f), 0.01f, 0.99f);
        }
    }
}
