/*
 * Puts each component into a running game, either found in a scene reached by menu commands or
 * added to a new GameObject, then steps the engine and checks its visible effect. The effects
 * checked are vertex streams, interpolated positions, transforms, texture offsets, camera targets
 * and rect offsets. StepMover's log of physics positions gives the bounds that interpolation must
 * stay within. Each test ends by checking that the engine logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>Jobs 27-32: components on their own, each started as Unity would.</summary>
public class ComponentTests : GameTest
{
    /// <summary>Moves its object in FixedUpdate and logs each physics position (the first is the start).</summary>
    class StepMover : MonoBehaviour
    {
        /// <summary>
        /// Holds the start x, then the x after each fixed step, 0.5 apart.
        /// </summary>
        public readonly List<float> physics = new List<float>();
        void Start() { physics.Add(transform.position.x); }
        void FixedUpdate() { transform.position += new Vector3(0.5f, 0, 0); physics.Add(transform.position.x); }
    }

    [Fact]
    public void Job27_NicerOutline_EightCopiesInEffectColor()
    {
        StartGame();
        Play("tap biome 0");
        Text text = Get<Text>("10 text");
        NicerOutline outline = text.GetComponent<NicerOutline>();
        List<UIVertex> outlined = text.vertexStream;
        // A step follows, so the text is rebuilt without the outline before the plain stream is
        // read.
        outline.enabled = false;
        Engine.Step();
        List<UIVertex> plain = text.vertexStream;

        int n = plain.Count;
        Assert.True(n >= 12); // "10": two quads
        // The outline emits eight shifted copies in effectColor ahead of the original vertices, 9
        // × n in all.
        Assert.Equal(9 * n, outlined.Count);
        Color32 effect = outline.effectColor;
        Assert.All(outlined.Take(8 * n), v => Assert.Equal(effect, v.color));
        Assert.Equal(plain.Select(v => v.position), outlined.Skip(8 * n).Select(v => v.position));
        float dx = outline.effectDistance.x, dy = outline.effectDistance.y;
        // Each copy's first vertex minus the plain first vertex, in units of effectDistance,
        // rounds to a neighbour step. A copy at (+dx, -dy) gives (1, -1), and the eight sorted
        // steps must be every one around the centre except (0, 0).
        var offsets = Enumerable.Range(0, 8).Select(k => outlined[k * n].position - plain[0].position)
            .Select(d => (Mathf.Round(d.x / dx), Mathf.Round(d.y / dy))).OrderBy(d => d).ToArray();
        Assert.Equal(new[] { (-1f, -1f), (-1f, 0f), (-1f, 1f), (0f, -1f), (0f, 1f), (1f, -1f), (1f, 0f), (1f, 1f) }, offsets);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job28_InterpolatedTransform_ShownBetweenLastTwoPhysicsSteps()
    {
        StartGame();
        var go = new GameObject("Smoothed");
        go.AddComponent<InterpolatedTransform>(); // restores the physics state before the mover's step
        StepMover mover = go.AddComponent<StepMover>();
        go.AddComponent<InterpolatedTransformUpdater>(); // records the step after the mover
        var frames = new List<(float shown, float older, float newer)>();
        for (int frame = 0; frame < 12; frame++)
        {
            Engine.Step();
            frames.Add((go.transform.position.x, mover.physics[mover.physics.Count - 2], mover.physics.Last()));
        }
        Assert.InRange(go.transform.position.x, 4f, 5f); // 10 physics steps of 0.5 in 12 frames
        // Every frame shows a position within the last two physics positions, to 1e-4. At least
        // one frame must lie strictly inside them, so the shown x is blended rather than copied
        // from a step.
        Assert.All(frames, f => Assert.InRange(f.shown, f.older - 1e-4f, f.newer + 1e-4f));
        Assert.Contains(frames, f => f.shown > f.older + 1e-3f && f.shown < f.newer - 1e-3f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job29_WigglingRotateUVScrollerBillBoard_InAMission()
    {
        Random.InitState(1); // a layout whose magnet stays off the plane's path
        PlayerPrefs.SetInt("Episode 1_0", 3);
        StartGame();
        Play("tap biome 0", "tap 1", "wait 2", "draw 400,540 500,620 600,700 700,718 800,718 900,718", "wait 6.5");
        Transform magnet = Object.FindObjectsOfType<VerticalWiggling>().First().transform;
        Transform propeller = GameObject.Find("Player").transform.Find("Propeller");
        Renderer sky = Object.FindObjectOfType<sylaro_UVScroller>().GetComponent<Renderer>();
        Transform flag = Object.FindObjectOfType<BillBoard>().transform;
        // Turned away from the camera first, so matching the camera's rotation 0.2 s later shows
        // that the billboard turned it back.
        flag.rotation = Quaternion.Euler(0, 30, 45);
        Vector3 magnetAt = magnet.localPosition;
        Quaternion spin = propeller.localRotation;
        float scroll = sky.material.GetTextureOffset("_MainTex").x;

        // Over 0.2 s the propeller should spin 720 × 0.2 = 144 degrees and the scroll should move
        // 0.02 × 0.2 = 0.004.
        Play("wait 0.2");
        Assert.Equal(magnetAt.x, magnet.localPosition.x, 3);
        Assert.NotEqual(magnetAt.y, magnet.localPosition.y);
        Assert.Equal(144f, Quaternion.Angle(spin, propeller.localRotation), 0); // 720 deg/s
        Assert.Equal(scroll + 0.004f, sky.material.GetTextureOffset("_MainTex").x, 4); // 0.02 a second
        Assert.Equal(0f, Quaternion.Angle(Camera.main.transform.rotation, flag.rotation), 2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job30_CompoundCamera_OtherCamerasRenderIntoOneTexture()
    {
        StartGame();
        var compound = new GameObject("Compound Camera");
        Camera own = compound.AddComponent<Camera>();
        compound.AddComponent<CompoundCamera>();
        Engine.Step();
        Camera[] others = Object.FindObjectsOfType<Camera>().Where(c => c != own).ToArray();
        Assert.NotEmpty(others);
        // The first other camera's texture is the reference. Every other camera must hold that
        // same object, sized to the screen, while the compound camera keeps none.
        RenderTexture texture = others[0].targetTexture;
        Assert.NotNull(texture);
        Assert.Equal((Screen.width, Screen.height), (texture.width, texture.height));
        Assert.All(others, c => Assert.Same(texture, c.targetTexture));
        Assert.Null(own.targetTexture);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job31_Benchmark03_SpawnsItsLabels()
    {
        StartGame();
        var bench = new GameObject("Benchmark").AddComponent<Benchmark03>();
        // Set before the first step, so the count is in place when the component starts.
        bench.NumberOfNPC = 5;
        Engine.Step();
        TextMeshPro[] labels = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(5, labels.Length);
        Assert.All(labels, l => Assert.Equal("@", l.text));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Job32_AchievementsPositioner_LaysSlotsInAGrid()
    {
        StartGame();
        RectTransform[] slots = Get<AchievementsPositioner>("Achievements").buttons;
        // Gaps are read from slot 0: its left edge is one gap in from the left, and its top is one
        // gap down from the top.
        float gapX = slots[0].offsetMin.x, gapY = -slots[0].offsetMax.y;
        Assert.True(gapX > 0 && gapY > 0);
        for (int k = 0; k < 32; k++)
        {
            // The grid has eight columns and four rows. Slot 10, for example, is column 2 of row
            // 1: its left edge is at gapX + 2 × (160 + gapX) and its top at -gapY - (160 + gapY).
            int column = k % 8, row = k / 8;
            Assert.Equal(gapX + (160 + gapX) * column, slots[k].offsetMin.x, 2);
            Assert.Equal(-gapY - (160 + gapY) * row, slots[k].offsetMax.y, 2);
            Assert.Equal(160f, slots[k].offsetMax.x - slots[k].offsetMin.x, 2);
            Assert.Equal(160f, slots[k].offsetMax.y - slots[k].offsetMin.y, 2);
        }
        // Slot 7's right edge sits one gap short of the screen width, which means 8 × 160 + 9 ×
        // gapX = Screen.width.
        Assert.Equal(Screen.width - gapX, slots[7].offsetMax.x, 2); // same gap at both sides
        Assert.Equal(-Screen.height * (1 - 0.137037f) + gapY, slots[31].offsetMin.y, 1); // below the top bar
        Assert.Empty(Engine.Errors);
    }
}
