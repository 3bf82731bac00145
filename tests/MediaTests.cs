/*
 * Runs one executer or component at a time in a bare scene, steps frames with Host.Frame, and
 * checks the animator, renderer, sprite, transform, light, particle and audio state they leave,
 * plus the errors they log. Eex places each executer on its own node under a shared event node.
 * Done builds a follow-up that writes done into a fresh var, so the finish list of a tween or fade
 * can be seen to have run. The constructor sets both global volumes to 1 so audio numbers start
 * unscaled, and tests that need other scales set them first. Frame counts map to time at 1/60 s
 * per frame, as the 30-frame, 0.5 s checks show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>Jobs 27-31 (animation, colours and sprites, tweens, particles, audio) and 45 (debug overlays).</summary>
    public class MediaTests : SceneTest
    {
        /// <summary>
        /// Shared parent node for the executers; its child count also numbers the vars Done
        /// creates.
        /// </summary>
        readonly GameObject mEvent;
        public MediaTests() { orGlobalData.SetSoundVolume(1f); orGlobalData.SetMusicVolume(1f); mEvent = Node("event"); }

        // An executer on its own node under the event node, as a level holds it.
        T Eex<T>(System.Action<T> setup) where T : Component { return Add(Node(typeof(T).Name, mEvent), setup); }

        // A follow-up executer that writes "done" into the returned var.
        orEEX_SetVar Done(out orVar flag)
        {
            // Naming the var by the event node's current child count gives each call a distinct
            // name: two Done calls in a row make flag0, then flag1, because the executer added
            // between them raises the count.
            orVar v = flag = Var("flag" + mEvent.transform.childCount, orVar.Type.String, "");
            return Eex<orEEX_SetVar>(s => { s.m_Var = v; s.m_Value = "done"; });
        }

        [Fact]
        public void AnimExecutersPlayStatesSetTriggersAndTurnTheAnimatorOff()
        {
            Animator anim = Add<Animator>(Node("door"));
            // Plays Open on layer 1 at half its length, then Idle on the base layer; the later
            // asserts read each layer back separately.
            Eex<orEEX_Anim>(e => { e.m_Animator = anim; e.m_StateName = "Open"; e.m_Oper = orEEX_Anim.Oper.PlayNormalizeTime; e.m_Layer = 1; e.m_NormalizeTime = 0.5f; }).Execute();
            // The check on Debug.Messages expects this executer to log the state name Idle.
            Eex<orEventExecuter_PlayAnim>(e => { e.m_Animator = anim; e.m_StateName = "Idle"; }).Execute();
            orEEX_AnimTrigger trig = Eex<orEEX_AnimTrigger>(e => { e.m_Animator = anim; e.m_TriggerName = "Shake"; });
            trig.Execute();
            // Turning the animator off comes last, and the state and trigger values are still read
            // back from it afterwards.
            Eex<orEEX_AnimComponentEnable>(e => { e.m_Animator = anim; e.m_Enable = false; }).Execute();

            Assert.True(anim.GetCurrentAnimatorStateInfo(1).IsName("Open"));
            Assert.Equal(0.5f, anim.GetCurrentAnimatorStateInfo(1).normalizedTime);
            Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            Assert.Contains(Debug.Messages, m => m.Value == "Idle");
            Assert.True(anim.GetBool("Shake"));
            Assert.False(anim.enabled);

            // ResetTrigger clears Shake. Switching back to SetTrigger while the executer component
            // is disabled then leaves Shake false.
            trig.m_Oper = orEEX_AnimTrigger.Oper.ResetTrigger;
            trig.Execute();
            Assert.False(anim.GetBool("Shake"));
            trig.m_Oper = orEEX_AnimTrigger.Oper.SetTrigger;
            trig.enabled = false;                                   // a disabled trigger executer is muted
            trig.Execute();
            Assert.False(anim.GetBool("Shake"));

            // animBox, on an object with its own animator, sets Shake only once mouse button 0 is
            // down during a frame; the frame before that leaves it false.
            GameObject box = Node("box");
            Animator boxAnim = Add<Animator>(box);
            Add<animBox>(box);
            Host.Frame();
            Assert.False(boxAnim.GetBool("Shake"));
            Input.SetMouseButton(0, true);
            Host.Frame();
            Assert.True(boxAnim.GetBool("Shake"));
            Assert.Empty(Errors());
        }

        [Fact]
        public void SetColorWritesTheChosenChannelsAndAParsedVarWinsOverTheConstant()
        {
            Renderer lamp = Add<Renderer>(Node("lamp"));
            SpriteRenderer sprite = Add<SpriteRenderer>(Node("leaf"));
            orVar r = Var("r", orVar.Type.Float, "0.2"), bad = Var("bad", orVar.Type.Float, "x"), name = Var("name", orVar.Type.String, "leaf");
            orVar missing = Var("missing", orVar.Type.String, "nothing");

            // R takes its var's 0.2 over the flagged constant 1, A takes the constant 0.5, and G,
            // whose var holds the unparsable x, stays at 1 like the untouched B.
            Eex<orEEX_Renderer_SetColor>(e => { e.m_Renderers = new[] { lamp }; e.m_R_ = true; e.m_R = 1f; e.m_A_ = true; e.m_A = 0.5f; e.m_V_R = r; e.m_V_G = bad; }).Execute();
            // In var mode, renderers are found by the names held in the vars. missing finds no
            // object and is passed over without an error, and leaf's tint colour gets B 0.7 while
            // its other channels stay 0.
            Eex<orEEX_Renderer_SetColor>(e => { e.m_Mode = orEEX_Renderer_SetColor.Mode.Var; e.m_RendererNames = new[] { name, missing }; e.m_ColorType = orEEX_Renderer_SetColor.ColorType.TintColor; e.m_B_ = true; e.m_B = 0.7f; }).Execute();
            // The sprite executer finds leaf the same way and sets G to 0.3. Its A comes from the
            // var r (0.2) even though no A flag is set, so the sprite colour ends as (1, 0.3, 1,
            // 0.2).
            Eex<orEEX_Sprite_SetColor>(e => { e.m_SpriteType = orEEX_Sprite_SetColor.SpriteType.Var; e.m_SpriteNames = new[] { name, missing }; e.m_G_ = true; e.m_G = 0.3f; e.m_V_A = r; }).Execute();

            Assert.Equal(new Color(0.2f, 1f, 1f, 0.5f).ToString(), lamp.material.color.ToString());
            Assert.Equal(new Color(0f, 0f, 0.7f, 0f).ToString(), sprite.material.GetColor("_TintColor").ToString());
            Assert.Equal(new Color(1f, 0.3f, 1f, 0.2f).ToString(), sprite.color.ToString());
            Assert.Empty(Errors());
        }

        [Fact]
        public void SpritesAndTexturesComeFromResourcesWithThePlaceholderForMissingArt()
        {
            // tree is the only texture registered in Resources; blank backs the placeholder sprite
            // that stands in for missing art.
            Texture2D tree = new Texture2D(256, 128), blank = new Texture2D(4, 4);
            Resources.Register("Tex/Bg/tree", tree);
            SpriteRenderer empty = Add<SpriteRenderer>(Node("empty"), s => s.sprite = Sprite.Create(blank, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f)));
            SpriteRenderer a = Add<SpriteRenderer>(Node("a")), b = Add<SpriteRenderer>(Node("b"));
            orVar path = Var("path", orVar.Type.String, "Tex/Bg/tree");
            // The path and name join into the resource key Tex/Bg/tree, while b's executer reads
            // the whole key from a var.
            orEEX_Sprite_SetTexture set = Eex<orEEX_Sprite_SetTexture>(e => { e.m_SpriteRenderers = new[] { a }; e.m_TexturePath = "Tex/Bg"; e.m_Str_TextureName = "tree"; e.m_EmptyTextureSprite = empty; });
            orEEX_SpriteRendererSetTexture byVar = Eex<orEEX_SpriteRendererSetTexture>(e => { e.m_SpriteRenderer = b; e.m_Mode = orEEX_SpriteRendererSetTexture.Mode.Var; e.m_FilePathName_Var = path; });
            Host.Frame();

            set.Execute();
            byVar.Execute();
            Assert.Same(tree, a.sprite.texture);
            // The new sprite covers the full 256 × 128 texture, with its pivot at the centre (128,
            // 64) in pixels.
            Assert.Equal("(x:0.00, y:0.00, width:256.00, height:128.00)", a.sprite.rect.ToString());
            Assert.Equal(new Vector2(128f, 64f), a.sprite.pivot);
            Assert.Same(tree, b.sprite.texture);

            set.m_Str_TextureName = "rock";                        // not in Resources: the placeholder stands in
            set.Execute();
            path.m_VarValue = "Tex/rock";                          // not in Resources: the sprite is kept
            byVar.Execute();
            Assert.Same(blank, a.sprite.texture);
            Assert.Same(tree, b.sprite.texture);
            // Each of the two misses logs one error.
            Assert.Equal(2, Errors().Length);
            set.m_TextureRectCustom_ = true; set.m_TextureRect = new Rect(0f, 0f, 64f, 32f);
            set.Execute();                                         // "rock" again: the placeholder's rect is for this sprite only
            // With the custom rect flag still on, the found tree texture is cut to 64 × 32 from
            // its corner instead of its full size.
            set.m_Str_TextureName = "tree";
            set.Execute();
            Assert.Equal("(x:0.00, y:0.00, width:64.00, height:32.00)", a.sprite.rect.ToString());

            // leaf has a zero pivot and shares the blank texture. SetSprite gives it to both
            // renderers, and ClearSprite mode then sets their sprites to null.
            Sprite leaf = Sprite.Create(blank, new Rect(0f, 0f, 4f, 4f), Vector2.zero);
            orEEX_Spriterenderer_SetSprite setSprite = Eex<orEEX_Spriterenderer_SetSprite>(e => { e.m_SpriteRenderers = new[] { a, b }; e.m_Sprite = leaf; });
            Host.Frame();
            setSprite.Execute();
            Assert.Same(leaf, b.sprite);
            setSprite.m_Mode = orEEX_Spriterenderer_SetSprite.Mode.ClearSprite;
            setSprite.Execute();
            Assert.Null(a.sprite);
        }

        [Fact]
        public void ColourTweensMoveOverFramesAndRunTheirFollowUps()
        {
            SpriteRenderer leaf = Add<SpriteRenderer>(Node("leaf"));
            Renderer lamp = Add<Renderer>(Node("lamp"));
            GameObject glow = Node("glow");
            Renderer glowR = Add<Renderer>(glow);
            orAnim_Tween_Color_Renderer anim = Add<orAnim_Tween_Color_Renderer>(glow, t => t.m_Renderer = glowR);
            orEEX_SetVar lampDone = Done(out orVar lampFlag), glowDone = Done(out orVar glowFlag);
            orVar name = Var("name", orVar.Type.String, "lamp");

            // With no duration set, this tween runs alpha from 0 to 1 in one second, so after 15
            // frames (0.25 s) alpha is 0.25.
            Eex<orEEX_Tween_Color>(e => { e.m_Obj = leaf; e.m_A_ = true; e.m_A_BeginV = 0f; e.m_A_EndV = 1f; }).Execute();
            // Found through the var name lamp, red runs over 0.5 s from its current 1 (the begin
            // of -1) down to 0, reaching 0.5 after 15 frames.
            Eex<orEEX_Tween_Color_Renderer>(e => { e.m_Mode = orEEX_Tween_Color_Renderer.Mode.TransformNameVar; e.m_TransformNameVar = name; e.m_R_ = true; e.m_R_BeginV = -1f; e.m_R_EndV = 0f; e.m_R_Duration = 0.5f; e.m_R_FinishEEXs = new orConditionEventExecuter[] { lampDone }; }).Execute();
            // Through the tween component on glow, green runs from 1 to 0 over one second and is
            // 0.75 after a quarter of it.
            Eex<orEEX_Anim_Tween_Color_Renderer>(e => { e.m_TweenObj = anim; e.m_G_ = true; e.m_G_BeginV = 1f; e.m_G_EndV = 0f; e.m_G_FinishEEXs = new orConditionEventExecuter[] { glowDone }; }).Execute();

            Host.Frame(15);
            Assert.Equal(0.25f, leaf.color.a, 3);
            Assert.Equal(0.5f, lamp.material.color.r, 3);
            Assert.Equal(0.75f, glowR.material.color.g, 3);
            // lamp's finish executer has not run at 0.25 s; by 65 frames all three tweens are over
            // and both flags read done.
            Assert.Equal("", lampFlag.m_VarValue);
            Host.Frame(50);
            Assert.Equal(1f, leaf.color.a, 3);
            Assert.Equal(new Color(0f, 1f, 1f, 1f).ToString(), lamp.material.color.ToString());
            Assert.Equal(new Color(1f, 0f, 1f, 1f).ToString(), glowR.material.color.ToString());
            Assert.Equal("done", lampFlag.m_VarValue);
            Assert.Equal("done", glowFlag.m_VarValue);
            Assert.Empty(Errors());
        }

        [Fact]
        public void TweenColorRendererByNameLogsAMissingTarget()
        {
            orVar name = Var("name", orVar.Type.String, "nothing");
            Eex<orEEX_Tween_Color_Renderer>(e => { e.m_Mode = orEEX_Tween_Color_Renderer.Mode.TransformNameVar; e.m_TransformNameVar = name; e.m_R_ = true; }).Execute();
            Host.Frame();
            // The error names the var's value and appears only after a frame has run.
            Assert.Contains("can't find obj by var name: nothing", Errors().Single());

            Renderer lamp = Add<Renderer>(Node("lamp"));           // sprite colour on a renderer that is no sprite: logged, nothing runs
            name.m_VarValue = "lamp";
            Eex<orEEX_Tween_Color_Renderer>(e => { e.m_Mode = orEEX_Tween_Color_Renderer.Mode.TransformNameVar; e.m_TransformNameVar = name; e.m_ColorType = orEEX_Tween_Color_Renderer.ColorType.SpriteColor; e.m_R_ = true; }).Execute();
            // The same mismatch through a direct renderer reference brings the error count to
            // three, with the lamp message second.
            Eex<orEEX_Tween_Color_Renderer>(e => { e.m_Renderer = lamp; e.m_ColorType = orEEX_Tween_Color_Renderer.ColorType.SpriteColor; e.m_R_ = true; }).Execute();
            Host.Frame(70);
            Assert.Contains("lamp has not SpriteRenderer", Errors()[1]);
            Assert.Equal(3, Errors().Length);
        }

        [Fact]
        public void RotationTweensSpinInDegreesPerSecondUntilStopped()
        {
            GameObject tower = Node("tower"), wheel = Node("wheel");
            // spin turns its own node about Z at 60 degrees per second from the start because
            // auto-run is on.
            orEEX_Tween_Rotation2 spin = Add<orEEX_Tween_Rotation2>(Node("spin", tower), e => { e.m_Axis = orEEX_Tween_Rotation2.Axis.Z; e.m_RollSpeed = 60f; e.m_IsAutoRun = true; });
            orEEX_Tween_Rotation2 idle = Add<orEEX_Tween_Rotation2>(Node("idle", tower), e => e.m_RollSpeed = 60f);
            // turn rotates wheel about Y at 30 degrees per second, but only once executed.
            orEEX_Tween_Rotation_3 turn = Eex<orEEX_Tween_Rotation_3>(e => { e.m_Transform = wheel.transform; e.m_RollSpeed = 30f; });

            Host.Frame(30);                                        // Rotation2 spins from the start with auto-run; else it waits, as Rotation_3 does
            Assert.Equal(30f, spin.transform.localEulerAngles.z, 2);
            Assert.Equal(0f, idle.transform.localEulerAngles.y, 2);
            Assert.Equal(0f, wheel.transform.localEulerAngles.y, 2);
            turn.Execute();
            idle.Execute();
            spin.m_Oper = orEEX_Tween_Rotation2.Oper.Stop;
            spin.Execute();
            Host.Frame(60);
            // Over the next 60 frames (1 s) the stopped spin holds its 30, wheel reaches 30, and
            // idle, whose axis is left unset, reaches 60 about Y.
            Assert.Equal(30f, spin.transform.localEulerAngles.z, 2);
            Assert.Equal(30f, wheel.transform.localEulerAngles.y, 2);
            Assert.Equal(60f, idle.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void LightIntensityFadesThenMarksItselfFinishedAndTheOperStopsIt()
        {
            Light sun = Add<Light>(Node("sun")), moon = Add<Light>(Node("moon"));
            orEEX_SetVar done = Done(out orVar flag);
            orVar finished = Var("finished", orVar.Type.String, "false");
            // sun fades from 0 to 2 over one second, so it is 1 after 30 frames; when it ends it
            // writes true into finished and runs done.
            Eex<orEEX_Light_Anim_Intensity>(e => { e.m_Light = sun; e.m_Start = 0f; e.m_End = 2f; e.m_OutVar_IsFinished = finished; e.m_FinishEEXs = new orConditionEventExecuter[] { done }; e.m_AutoRun = true; });
            orEEX_Light_Anim_Intensity fade = Eex<orEEX_Light_Anim_Intensity>(e => { e.m_Light = moon; e.m_FinishEEXs = new orConditionEventExecuter[0]; });
            orEEX_Light_Anim_Intensity_Oper stop = Eex<orEEX_Light_Anim_Intensity_Oper>(e => e.m_EEXs = new[] { fade });

            // moon's fade is stopped through the oper after 30 frames and holds 0.5 from then on.
            fade.Execute();
            Host.Frame(30);
            Assert.Equal(1f, sun.intensity, 2);
            stop.Execute();
            Host.Frame(40);
            Assert.Equal(2f, sun.intensity);
            Assert.Equal("true", finished.m_VarValue);
            Assert.Equal("done", flag.m_VarValue);
            Assert.Equal(0.5f, moon.intensity, 2);
            Assert.Empty(Errors());
        }

        [Fact]
        public void ParticleOperationsPlayPauseStopAndReplayInUnscaledTime()
        {
            GameObject fx = Node("fx"), target = Node("target");
            target.transform.position = new Vector3(3f, 4f, 5f);
            ParticleSystem ps = Add<ParticleSystem>(fx), spark = Add<ParticleSystem>(Node("spark", fx));
            // The system is mounted on target with the Y flag off, so fx moves to target's X and Z
            // while its Y stays 0.
            orEEX_Particle op = Eex<orEEX_Particle>(e => { e.m_Particle = ps; e.m__MountObj_ = true; e.m_MountObj = target.transform; e.m_MountPos_Y_ = false; });

            op.Execute();
            // Playing the parent also plays the child spark system.
            Assert.True(spark.isPlaying);
            Assert.Equal(new Vector3(3f, 0f, 5f), fx.transform.position);
            Host.Frame(30);
            op.m_OperType = orEEX_Particle.OperType.PAUSE; op.Execute();
            Host.Frame(30);
            Assert.True(ps.isPaused);
            // Paused after 30 frames, the system's time holds at 0.5 through 30 more.
            Assert.Equal(0.5f, ps.time, 3);
            op.m_OperType = orEEX_Particle.OperType.STOP; op.Execute();
            // Stopping the parent stops the child spark as well.
            Assert.True(spark.isStopped);

            Time.timeScale = 0f;                                  // game paused: the replay is stepped by hand
            op.m_OperType = orEEX_Particle.OperType.REPLAY; op.m_IgnoreTimeScale = true; op.Execute();
            Host.Frame(30);
            // With time scale 0, the replay still moves spark on by 30 × 1/60 = 0.5 s because it
            // ignores the time scale.
            Assert.Equal(0.5f, spark.time, 3);

            ParticleEmitter em = Add<ParticleEmitter>(Node("smoke"));
            orEEX_Particle_Emitter eop = Eex<orEEX_Particle_Emitter>(e => { e.m_Particle = em; e.m_IgnoreTimeScale = true; });
            // Adding this executer logs one error telling not to use it, before it is ever
            // executed.
            Assert.Contains("don't use orEEX_Particle_Emitter", Errors().Single());
            eop.Execute();
            Host.Frame(33);
            // 33 frames of emission leave 5 particles; stopping turns emit off and keeps those 5,
            // and replaying clears them to 0.
            Assert.Equal(5, em.particleCount);
            eop.m_OperType = orEEX_Particle_Emitter.OperType.STOP; eop.Execute();
            Host.Frame(30);
            Assert.False(em.emit);
            Assert.Equal(5, em.particleCount);
            eop.m_OperType = orEEX_Particle_Emitter.OperType.REPLAY; eop.Execute();
            Assert.Equal(0, em.particleCount);
        }

        [Fact]
        public void AudioPlaysClonesPausesStopsAndScalesItsVolumeByTheGlobalSetting()
        {
            orGlobalData.SetMusicVolume(0.5f);
            orGlobalData.SetSoundVolume(0.25f);
            AudioSource music = Add<AudioSource>(Node("music"), a => { a.clip = new AudioClip(2f); a.volume = 0.8f; });
            AudioSource sfx = Add<AudioSource>(Node("sfx"), a => { a.clip = new AudioClip(1f); });
            orVar vol = Var("vol", orVar.Type.Float, "0.6");
            orEventExecuter_Audio play = Eex<orEventExecuter_Audio>(e => { e.m_Obj = music; e.m_AudioType = orEventExecuter_Audio.AudioType.Music; });
            orEventExecuter_Audio clone = Eex<orEventExecuter_Audio>(e => { e.m_Obj = sfx; e.m_OperType = orEventExecuter_Audio.OperType.PLAY_CLONE; e.m_Volume = 1f; e.m_DelayTime = 0.3f; });

            // Playing music scales the source's own 0.8 by the music setting 0.5, giving 0.4. The
            // clone plays at m_Volume 1 times the sound setting 0.25 as a new sfx(Clone) object,
            // and the original source stays silent.
            play.Execute();
            clone.Execute();
            Assert.True(music.isPlaying);
            Assert.Equal(0.4f, music.volume, 4);
            AudioSource copy = GameObject.Find("sfx(Clone)").GetComponent<AudioSource>();
            Assert.True(copy.isPlaying);
            Assert.Equal(0.25f, copy.volume, 4);
            Assert.False(sfx.isPlaying);

            Host.Frame(30);
            play.m_OperType = orEventExecuter_Audio.OperType.PAUSE; play.Execute();
            Assert.False(music.isPlaying);
            // The pause holds the music time at 30 frames, 0.5 s.
            Assert.Equal(0.5f, music.time, 3);
            Host.Frame(35);                                       // 1.08 s: the clone, 0.3 s late, still plays
            Assert.Same(copy, GameObject.Find("sfx(Clone)").GetComponent<AudioSource>());
            Assert.True(copy.isPlaying);
            // In var mode the volume is the var's 0.6 times the music setting 0.5, giving 0.3.
            play.m_OperType = orEventExecuter_Audio.OperType.VOLUME; play.m_VolumeMode = orEventExecuter_Audio.VolumeMode.Var; play.m_VolumeVar = vol; play.Execute();
            Assert.Equal(0.3f, music.volume, 4);
            play.m_OperType = orEventExecuter_Audio.OperType.PLAY; play.Execute();
            Assert.Equal(0.5f, music.time, 3);                    // goes on from the pause
            play.m_OperType = orEventExecuter_Audio.OperType.STOP; play.Execute();
            Assert.False(music.isPlaying);
            Host.Frame(15);                                       // 1.33 s: the clone's clip is over and it is gone
            Assert.Null(GameObject.Find("sfx(Clone)"));
            Assert.Empty(Errors());
        }

        [Fact]
        public void KillAllPlayingMusicRemovesOnlyThePlayingSources()
        {
            AudioSource a = Add<AudioSource>(Node("a")), b = Add<AudioSource>(Node("b"));
            // a is started with a zero delay and b is never played.
            a.PlayDelayed(0f);
            Eex<orEEX_KillAllPlayingMusic>(null).Execute();
            Host.Frame();
            // After a frame, only a's AudioSource component is removed; its object stays, and b
            // keeps its source.
            Assert.Null(a.gameObject.GetComponent<AudioSource>());
            Assert.NotNull(GameObject.Find("a"));
            Assert.Same(b, GameObject.Find("b").GetComponent<AudioSource>());
        }

        [Fact]
        public void VolumeTweensFadeTheSourceAndTheListener()
        {
            orGlobalData.SetMusicVolume(0.5f);
            orGlobalData.SetSoundVolume(0.6f);
            AudioSource music = Add<AudioSource>(Node("music")), sfx = Add<AudioSource>(Node("sfx"), a => a.volume = 0.6f);
            orEEX_SetVar done = Done(out orVar flag);
            // With no begin or end set, this fade takes the music from 0 up to the music setting
            // 0.5 over one second of scaled time and runs done when it ends.
            orEEX_Tween_AudioVolume fade = Eex<orEEX_Tween_AudioVolume>(e => { e.m_Obj = music; e.m_Type = orEventExecuter_Audio.AudioType.Music; e.m_FinishEEXs = new orConditionEventExecuter[] { done }; });
            orEEX_Tween_AudioVolume sfxFade = Eex<orEEX_Tween_AudioVolume>(e => { e.m_Obj = sfx; e.m_BeginV = -1f; e.m_EndV = 0f; });
            orEEX_Tween_ListenerVolume down = Eex<orEEX_Tween_ListenerVolume>(e => { e.m_BeginV = -1f; e.m_EndV = 0f; });
            orEEX_Tween_ListenerVolume menu = Eex<orEEX_Tween_ListenerVolume>(e => { e.m_BeginV = 0.2f; e.m_EndV = 0.6f; e.m_IsSysMenuCall = true; });
            Host.Frame();

            fade.Execute();
            down.Execute();
            Time.timeScale = 0f;                                  // the listener fades in real time, the source does not
            Host.Frame(30);
            Assert.Equal(0f, music.volume, 3);
            // In the same 30 frames the listener has fallen from 1 to 0.5 in real time, while the
            // source, stepped by scaled time, is still at 0.
            Assert.Equal(0.5f, AudioListener.volume, 3);
            Time.timeScale = 1f;
            menu.Execute();                                       // the system menu's fade stops the others and holds the lock
            down.Execute();
            sfxFade.Execute();                                    // from the source's own 0.6, not scaled again
            Host.Frame(30);
            Assert.Equal(0.3f, sfx.volume, 3);
            Assert.Equal(0.25f, music.volume, 3);
            // The listener follows only the menu's 0.2 → 0.6 fade, halfway at 0.4, so down was
            // refused while the lock was held; music is 0.25 after half a second of scaled time.
            Assert.Equal(0.4f, AudioListener.volume, 3);
            Host.Frame(40);
            Assert.Equal(0.5f, music.volume, 3);
            fade.m_BeginV = 1f; fade.m_EndV = 0f;
            fade.Execute();                                       // from 1 x the music volume 0.5
            Host.Frame();
            // One frame into the restart, 0.5 × (1 − 1/60) ≈ 0.492.
            Assert.Equal(0.492f, music.volume, 3);
            // done was written when the first fade ended within the 70 scaled frames, not by this
            // restart.
            Assert.Equal("done", flag.m_VarValue);
            Assert.Equal(0.6f, AudioListener.volume, 3);
            down.Execute();                                       // the lock is released once the menu's fade is over; begin -1: from 0.6 now
            Host.Frame(30);
            Assert.Equal(0.3f, AudioListener.volume, 3);
        }

        [Fact]
        public void DebugOverlaysShowInputLogAnglesAndRebuildTheQuad()
        {
            GameObject cam = Node("cam");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Add<Camera>(cam, c => c.orthographic = true);
            TextMesh mouse = Add<TextMesh>(Node("mouse")), touch = Add<TextMesh>(Node("touch"));
            Add<orInputInfoText>(Node("info"), i => { i.m_TextMesh_Mouse = mouse; i.m_TextMesh_Touch = touch; });
            Input.mousePosition = new Vector3(1280f, 360f, 10f);
            Input.SetMouseButton(0, true);
            Host.Frame();
            // The mouse line lists the screen point, its world point through the main camera, and
            // the left and right button states.
            Assert.Equal("Mouse:P_Screen[(1280.0, 360.0, 10.0)] P_World[(8.9, 0.0, 0.0)] BL[True] BR[False] ", mouse.text);
            Assert.Equal("Touch Count:[0] ", touch.text);
            Input.SetTouches(new Touch { fingerId = 2, position = new Vector2(1f, 2f), phase = TouchPhase.Moved, tapCount = 1 });
            Host.Frame();
            Assert.Equal("Touch Count:[1] P:[(1.0, 2.0)] state:[Moved] tapCount:[1]fingerID:[2]deltaPos:[(0.0, 0.0)]", touch.text);
            // With one touch present the touch line carries its position, phase, tap count, finger
            // id and delta, and the mouse line shows only the phase.
            Assert.Equal(" Moved ", mouse.text);

            GameObject arm = Node("arm");
            arm.transform.rotation = Quaternion.Euler(10f, 20f, 30f);
            Add<DebugEurlerAngle>(arm);
            GameObject quad = Node("quad");
            MeshFilter mf = Add<MeshFilter>(quad);
            mf.mesh.vertices = new Vector3[6];
            mf.mesh.triangles = new[] { 3, 4, 5 };                 // a bigger mesh before: Clear comes first, so no error
            Add<orTest_ModifyMesh>(quad);
            GameObject aabb = Node("aabb");
            Node("a", aabb).transform.position = new Vector3(-3f, 1f, 0f);
            Add<TestAABB>(aabb);
            Host.Frame();
            // DebugEurlerAngle logs its object's Euler angles, read back as set, followed by the
            // rotation.
            Assert.StartsWith("eulerAngle: (10.0, 20.0, 30.0)   rot: (", Debug.Messages.Last().Value);
            Mesh m = mf.mesh;
            // orTest_ModifyMesh rebuilds the mesh as a 4 × 4 quad about the origin: four corners,
            // two triangles 0-1-2 and 1-0-3, normals all facing −Z, and white vertex colours.
            Assert.Equal(new[] { new Vector3(-2f, -2f, 0f), new Vector3(2f, 2f, 0f), new Vector3(2f, -2f, 0f), new Vector3(-2f, 2f, 0f) }, m.vertices);
            Assert.Equal(new[] { 0, 1, 2, 1, 0, 3 }, m.triangles);
            Assert.All(m.normals, n => Assert.Equal(new Vector3(0f, 0f, -1f), n));
            Assert.All(m.colors, c => Assert.Equal(Color.white, c));
            Assert.Empty(Errors());
        }
    }
}
