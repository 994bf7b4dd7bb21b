/*
 * Drives the library's screen effects and material effects through small concrete subclasses and
 * simulated engine callbacks, then checks the results through asserts and through reflection into
 * private engine dictionaries. Each screen-effect subclass appends itself and its destination
 * texture to one static list before running its base pass, so a test can read back the order of
 * passes and which pass wrote to the screen. The constructor resets StandIn, empties that list and
 * subscribes to log messages, and Dispose unsubscribes. GiveShader, Render and EngineState fill
 * private shader fields, send the camera's frame messages in order, and read engine state that has
 * no public getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Norribex;
using UnityEngine;
using Xunit;

// Jobs N1 (screen effects) and N2 (material effects) of the Norribex library. The library classes are
// abstract and nothing in the project subclasses them; the test holds the concrete classes a game
// would put on its camera, units and lights, and plays the engine's render callbacks.
public class NorribexEffectTests : IDisposable
{
    /// <summary>
    /// Static, so it outlives each test instance; entries are in call order, and the constructor
    /// clears it so a test sees only its own passes.
    /// </summary>
    static readonly List<KeyValuePair<ScreenEffectBase, RenderTexture>> s_Passes = new List<KeyValuePair<ScreenEffectBase, RenderTexture>>();

    static void Record(ScreenEffectBase _effect, RenderTexture _dest)
    {
        s_Passes.Add(new KeyValuePair<ScreenEffectBase, RenderTexture>(_effect, _dest));
    }

    /// <summary>
    /// Each of the six overrides below records before calling the base pass, so s_Passes lists
    /// passes in the order the renderer invoked them.
    /// </summary>
    public class Glow : ScreenGlowEffect
    {
        public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) { Record(this, destination); base.DoScreenEffect(source, destination, target); }
    }
    public class GlowDof : ScreenGlowDofEffect
    {
        public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) { Record(this, destination); base.DoScreenEffect(source, destination, target); }
    }
    public class Grading : ScreenColorGrading
    {
        public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) { Record(this, destination); base.DoScreenEffect(source, destination, target); }
    }
    public class RadialBlur : ScreenRadialBlurEffect
    {
        public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) { Record(this, destination); base.DoScreenEffect(source, destination, target); }
    }
    public class Overlay : ScreenOverlayer
    {
        public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) { Record(this, destination); base.DoScreenEffect(source, destination, target); }
    }
    public class PassThrough : ScreenNoneEffect
    {
        public override void DoScreenEffect(RenderTexture source, RenderTexture destination, Camera target) { Record(this, destination); base.DoScreenEffect(source, destination, target); }
    }
    public class GrabPass : ScreenGrabPass { }
    public class GrabTexture : GrabPassTexture
    {
        /// <summary>
        /// Hands back the component itself instead of looking up another one for the scene view.
        /// </summary>
        public override GrabPassTexture GetComponentForSceneView(GameObject scene_entity) { return this; }
    }
    public class UnitDissolve : DissolveFlow { }
    public class Water : WaterAnimation { }
    public class GlobalLight : StaticGlobalLight { }

    /// <summary>
    /// Holds "type: message" lines so tests can match on a prefix such as "Error" plus a message
    /// fragment.
    /// </summary>
    readonly List<string> m_Log = new List<string>();

    public NorribexEffectTests()
    {
        StandIn.Reset();
        s_Passes.Clear();
        // LogReceived is a static event, so the handler stays attached until Dispose removes it;
        // without that, later tests would keep writing into this instance's list.
        StandIn.LogReceived += OnLog;
    }

    public void Dispose()
    {
        StandIn.LogReceived -= OnLog;
    }

    void OnLog(string _type, string _message)
    {
        m_Log.Add(_type + ": " + _message);
    }

    // The Inspector gives each effect its shader through a private serialized field.
    static void GiveShader(MonoBehaviour _effect)
    {
        // DeclaredOnly returns only fields declared on the type itself, so the loop climbs the
        // base types. The first private Shader field it finds gets Shader.Find of the declaring
        // type's name. For Glow, a field declared on ScreenGlowEffect would get
        // Shader.Find("ScreenGlowEffect"). If no Shader field exists, nothing is set.
        for (Type t = _effect.GetType(); t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.FieldType == typeof(Shader))
                {
                    f.SetValue(_effect, Shader.Find(t.Name));
                    return;
                }
            }
        }
    }

    // What a render of the camera sends to its components.
    static void Render(GameObject _camera)
    {
        // Same order as a camera frame: cull, then pre-render, then post-render; SendMessage
        // reaches every component on the camera object.
        _camera.SendMessage("OnPreCull");
        _camera.SendMessage("OnPreRender");
        _camera.SendMessage("OnPostRender");
    }

    static object EngineState(Type _type, string _field, object _owner, string _key)
    {
        // Both Static and Instance flags let one helper read a static dictionary (owner null) or a
        // per-object one. A missing key yields null, which tests use to show a value was never
        // set.
        IDictionary dict = (IDictionary)_type.GetField(_field, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_owner);
        return dict.Contains(_key) ? dict[_key] : null;
    }

    [Fact]
    public void Effects_on_a_camera_share_one_renderer_run_their_passes_and_release_it_when_all_are_off()
    {
        GameObject go = new GameObject("Main Camera");
        // Stays inactive while shaders and masks are filled in, so every effect is enabled once at
        // SetActive(true) with its setup complete; an effect enabled without its shader stays off
        // the renderer.
        go.SetActive(false);
        Camera cam = go.AddComponent<Camera>();
        // A camera on part of the screen (the full-screen case reads Camera.current, which the
        // stand-in never sets).
        cam.rect = new Rect(0f, 0f, 1f, 0.5f);
        cam.cullingMask = 0xFF;
        ScreenEffectBase[] effects =
        {
            go.AddComponent<Glow>(), go.AddComponent<GlowDof>(), go.AddComponent<Grading>(),
            go.AddComponent<RadialBlur>(), go.AddComponent<Overlay>(), go.AddComponent<PassThrough>()
        };
        foreach (ScreenEffectBase effect in effects)
        {
            GiveShader(effect);
        }
        foreach (ScreenEffectBase effect in effects)
        {
            effect.CullingMask = 0x10;
        }
        // Effects 1–4 draw 0x10, Glow 0x03 and the pass-through 0x01; Glow's net mask is 0x03 with
        // the later 0x01 removed, giving 0x02.
        effects[0].CullingMask = 0x03;
        effects[5].CullingMask = 0x01;
        effects[5].FovOffset = 30f;
        go.SetActive(true);

        ScreenRenderer renderer = effects[0].EffectRenderer;
        Assert.NotNull(renderer);
        Assert.All(effects, e => Assert.Same(renderer, e.EffectRenderer));
        Assert.NotNull(go.transform.FindChild("cloned_main_camera"));
        // A layer drawn by a later effect is taken out of an earlier one.
        Assert.Equal(0x02, effects[0].NetCullingMask);

        StandIn.Step();
        // During culling the camera takes the pass-through's mask 0x01 and its FOV becomes 60 + 30
        // = 90; after post-render both go back (FOV 60).
        go.SendMessage("OnPreCull");
        Assert.Equal(90f, cam.fieldOfView);
        Assert.Equal(0x01, cam.cullingMask);
        go.SendMessage("OnPreRender");
        Assert.NotNull(cam.targetTexture);
        go.SendMessage("OnPostRender");

        // Lowest priority first; the first component writes to the screen.
        Assert.Equal(effects.Reverse(), s_Passes.Select(p => p.Key));
        // The last recorded pass is Glow, which gets a null destination; the five before it render
        // into textures.
        Assert.All(s_Passes.Take(5), p => Assert.NotNull(p.Value));
        Assert.Null(s_Passes[5].Value);
        Assert.Null(cam.targetTexture);
        Assert.Equal(60f, cam.fieldOfView);
        Assert.Equal(0.5f, cam.rect.height);

        // Disabling effects one at a time leaves the shared renderer in place while any effect
        // remains on; only the last one clears it for all.
        for (int i = 0; i < 5; i++)
        {
            effects[i].enabled = false;
            Assert.Same(renderer, effects[5].EffectRenderer);
        }
        effects[5].enabled = false;
        Assert.All(effects, e => Assert.Null(e.EffectRenderer));
        // The cloned child camera is checked only after a Step, and the camera's own mask is back
        // to 0xFF.
        StandIn.Step();
        Assert.Null(go.transform.FindChild("cloned_main_camera"));
        Assert.Equal(0xFF, cam.cullingMask);
    }

    [Fact]
    public void Effect_or_grab_pass_without_a_camera_disables_itself_and_logs()
    {
        // With no Camera on the object, both components switch themselves off as they are added
        // and log an error.
        GameObject go = new GameObject("NoCamera");
        Glow glow = go.AddComponent<Glow>();
        GrabPass grab = go.AddComponent<GrabPass>();

        Assert.False(glow.enabled);
        Assert.Null(glow.EffectRenderer);
        Assert.False(grab.enabled);
        Assert.Contains(m_Log, l => l.StartsWith("Error") && l.Contains("Screen component requires a camera"));
        Assert.Contains(m_Log, l => l.StartsWith("Error") && l.Contains("Grab pass component requires a camera"));

        // Without its shader an effect stays off the renderer.
        GameObject camGo = new GameObject("Camera");
        camGo.AddComponent<Camera>();
        // The object is active, so Overlay enables at once, but with no shader given it never
        // joins a renderer.
        Assert.Null(camGo.AddComponent<Overlay>().EffectRenderer);
    }

    [Fact]
    public void Grab_pass_takes_its_layers_out_of_the_effect_and_publishes_the_grabbed_frame()
    {
        GameObject go = new GameObject("Main Camera");
        go.SetActive(false);
        go.AddComponent<Camera>().rect = new Rect(0f, 0f, 0.5f, 1f);
        PassThrough effect = go.AddComponent<PassThrough>();
        GiveShader(effect);
        GrabPass grab = go.AddComponent<GrabPass>();
        // The effect's mask is -1 (all layers) by default; the grab pass takes out 0x04, giving -1
        // & ~0x04 = ~0x04, and disabling it restores -1.
        grab.CullingMask = 0x04;
        go.SetActive(true);

        Assert.Equal(~0x04, effect.NetCullingMask);
        Assert.True(effect.EffectRenderer.HasGrabPass());

        Render(go);
        Assert.NotNull(EngineState(typeof(Shader), "s_GlobalTextures", null, "_GrabTexture"));
        // GrabPass does not record, so the pass-through is the only entry.
        Assert.Single(s_Passes);

        grab.enabled = false;
        Assert.False(effect.EffectRenderer.HasGrabPass());
        Assert.Equal(-1, effect.NetCullingMask);

        // The opaque-only copy: the camera image passes through and is kept as _GrabTexture.
        GameObject other = new GameObject("Other Camera");
        other.AddComponent<Camera>();
        GrabTexture copier = other.AddComponent<GrabTexture>();
        RenderTexture frame = new RenderTexture(64, 32, 24, RenderTextureFormat.Default);
        // OnRenderImage is non-public and declared on GrabPassTexture, so it is called by
        // reflection with a 64×32 source and a null destination.
        typeof(GrabPassTexture).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(copier, new object[] { frame, null });
        RenderTexture grabbed = (RenderTexture)EngineState(typeof(Shader), "s_GlobalTextures", null, "_GrabTexture");
        Assert.Equal(64, grabbed.width);
        Assert.True(grabbed.IsCreated());
    }

    [Fact]
    public void Dead_effect_dissolves_the_unit_material_when_the_death_step_fires()
    {
        // The parts a unit prefab holds: a renderer, its dissolve flow on material slot 0, the dead
        // effect driving it, and the action step event that starts it.
        GameObject unit = new GameObject("Unit");
        unit.SetActive(false);
        MeshRenderer body = unit.AddComponent<MeshRenderer>();
        Material skin = new Material(Shader.Find("Unit/Skin"));
        skin.name = "skin";
        body.sharedMaterial = skin;
        UnitDissolve dissolve = unit.AddComponent<UnitDissolve>();
        FieldInfo binds = typeof(Flow).GetField("_material_binds", BindingFlags.Instance | BindingFlags.NonPublic);
        // The array elements are value types (a reference-type element would be null here and
        // GetType would throw), so GetValue returns a boxed copy; its fields are set on the box,
        // and SetValue writes it back.
        Array slots = Array.CreateInstance(binds.FieldType.GetElementType(), 1);
        object slot = slots.GetValue(0);
        slot.GetType().GetField("Enabled").SetValue(slot, true);
        slot.GetType().GetField("_shader", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(slot, Shader.Find("Unit/Dissolve"));
        slots.SetValue(slot, 0);
        binds.SetValue(dissolve, slots);
        dissolve.DissolveTexture = new Texture2D(4, 4, TextureFormat.RGB24, false, true);
        dissolve.ActiveUpdate = true;
        // Kept off so the test can show that the death step is what turns it on.
        dissolve.enabled = false;
        DeadEffect dead = unit.AddComponent<DeadEffect>();
        dead.mDissolveFlow = dissolve;
        NAStepEvent_DeadEffect deathStep = unit.AddComponent<NAStepEvent_DeadEffect>();
        deathStep.mTrans = unit.transform;
        unit.SetActive(true);
        StandIn.Step();

        // The step swaps the renderer's material for a new instance using the Unit/Dissolve shader
        // with the dissolve texture bound; the shared skin material is left alone.
        deathStep.Do();
        Assert.True(dissolve.enabled);
        Material instance = body.sharedMaterial;
        Assert.NotSame(skin, instance);
        Assert.Equal("Unit/Dissolve", instance.shader.name);
        Assert.Same(dissolve.DissolveTexture, instance.GetTexture("_DissolveTex"));

        // 50 steps take the amount to about 0.5; 60 more push it to at least 1, at which point the
        // dead effect stops updating.
        StandIn.Step(50);
        Assert.InRange(dissolve.DissolveAmount, 0.45f, 0.55f);
        Assert.True(dead.mCanUpdate);
        StandIn.Step(60);
        Assert.False(dead.mCanUpdate);
        Assert.True(dissolve.DissolveAmount >= 1f);
        Vector4 param = instance.GetVector("_DissolveParam");
        // The parameter is derived from the amount: at 1.0 it is 1 × 1.051 − 0.05 = 1.001.
        Assert.Equal(dissolve.DissolveAmount * 1.051f - 0.05f, param.x, 3);
        Assert.Equal(20f, param.z, 3);

        // A unit brought back closes the effect: the original material returns.
        dead.close();
        Assert.False(dissolve.enabled);
        Assert.Equal(0f, dissolve.DissolveAmount);
        Assert.Same(skin, body.sharedMaterial);
    }

    [Fact]
    public void Water_scrolls_its_bump_textures_and_global_light_sets_shader_globals()
    {
        GameObject pond = new GameObject("Pond");
        pond.SetActive(false);
        MeshRenderer surface = pond.AddComponent<MeshRenderer>();
        Material water = new Material(Shader.Find("Water"));
        water.name = "water";
        surface.sharedMaterial = water;
        Water anim = pond.AddComponent<Water>();
        // After 50 steps the offsets are 0.1 for speed 1 and −0.2 for speed −2, so each offset
        // grows in proportion to its speed.
        anim.BumpTexSpeed = new Vector2(1f, 0f);
        anim.Bump2TexSpeed = new Vector2(0f, -2f);
        pond.SetActive(true);

        StandIn.Step(50);
        Material own = surface.sharedMaterial;
        // Writes go to an instanced copy; the shared material never gains a _BumpTex offset.
        Assert.Equal("water (Instance)", own.name);
        Vector2 bump = (Vector2)EngineState(typeof(Material), "m_TextureOffsets", own, "_BumpTex");
        Vector2 bump2 = (Vector2)EngineState(typeof(Material), "m_TextureOffsets", own, "_Bump2Tex");
        Assert.Equal(0.1f, bump.x, 3);
        Assert.Equal(-0.2f, bump2.y, 3);
        Assert.Null(EngineState(typeof(Material), "m_TextureOffsets", water, "_BumpTex"));

        GameObject sun = new GameObject("Sun");
        Light light = sun.AddComponent<Light>();
        light.color = new Color(1f, 0.5f, 0f, 1f);
        light.intensity = 2f;
        // Euler(90, 0, 0) points the light's forward at (0, −1, 0); the global direction reads y =
        // 1, the reverse of forward.
        sun.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        GlobalLight global = sun.AddComponent<GlobalLight>();
        global.GlobalLightIntensity = 0.7f;
        StandIn.Step();

        Vector4 dir = (Vector4)EngineState(typeof(Shader), "s_GlobalVectors", null, "_GlobalWorldSpaceLightPos");
        Vector4 color = (Vector4)EngineState(typeof(Shader), "s_GlobalVectors", null, "_GlobalLightColor");
        Assert.Equal(1f, dir.y, 3);
        // Green is 0.5 × intensity 2 = 1, so the light's colour is scaled by its intensity.
        Assert.Equal(1f, color.y, 3);
        Assert.Equal(0.7f, (float)EngineState(typeof(Shader), "s_GlobalFloats", null, "_GlobalLightIntensity"), 3);
        Assert.Equal(0.5f, (float)EngineState(typeof(Shader), "s_GlobalFloats", null, "_CubeDiffuseIntensity"), 3);
    }
}
