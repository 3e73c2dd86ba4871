/*
 * Drives the player bird as a physics body and holds a static reference to the most recently
 * awakened instance. Awake caches components, and Start connects touch input to a flap handler
 * that throttles flaps by time. While Alive is set, FixedUpdate holds a constant horizontal speed
 * and Flap replaces the vertical speed. Kill and Reset switch the Alive flag and gravity in
 * opposite directions. Color changes go through the attached ColorElement and tint both the
 * jetpack trail and a temporary burst of particles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FlappyColors.Runtime.Components.PlayerComponents;
using FlappyColors.Runtime.Components.UIComponents;
using FlappyColors.Runtime.Data;
using FlappyColors.Runtime.Extensions.ColorElementExtensions;
using HyperCasual.Core;
using HyperCasual.Core.Extensions.ColorExtensions;
using HyperCasual.Core.Extensions.ListExtensions;
using UnityEngine;

public class Bird : MonoBehaviour
{
  /// <summary>
  /// Gates FixedUpdate and Flap; Reset sets it and Kill clears it, and CollisionManager also clears
  /// it directly before sending game over.
  /// </summary>
  public bool Alive;
  /// <summary>
  /// Read only by CollisionManager, where a set flag skips the game-over branch for a color
  /// mismatch.
  /// </summary>
  public bool Immortal = false;
  public float ForwardSpeed = 3f; // x 速度
  public float FlapSpeed = 10f; // y 速度
  /// <summary>
  /// Minimum number of seconds between two flaps that touch input triggers.
  /// </summary>
  public float flapInterval = 0.6f;
  public int StartColor = 1;

  public Animator Animator;
  public GameObject DeathParticles;
  public GameObject ColorChangeParticles;
  public ParticleSystem JetpackTrail;

  public static Bird Instance { get; private set; }
  public static bool Exists => Instance != null;

  /// <inheritdoc cref="Rigidbody2D"/>
  public Rigidbody2D Body { get; private set; }


  public TrailRenderer Trail { get; private set; }
  public PlayerSoundPack SoundPack { get; private set; }
  public AudioSource Audio { get; private set; }


  private ColorElement _color_element;
  /// <summary>
  /// Holds the Time.time of the last touch that caused a flap, and starts at 0, so touches are
  /// ignored until Time.time passes flapInterval.
  /// </summary>
  private float _touch_time;
  private GameObject _color_shift_particles;


  private void Awake()
  {
    Body = GetComponent<Rigidbody2D>();
    _color_element = GetComponent<ColorElement>();

    Trail = GetComponentInChildren<TrailRenderer>();
    SoundPack = GetComponent<PlayerSoundPack>();
    Audio = GetComponent<AudioSource>();

    // A later Awake on another Bird overwrites this reference.
    Instance = this;
  }

  private void Start()
  {
    // Runs in Start so that FlapTap.Instance has had its own Awake by the time it is used.
    FlapTap.Instance.Touched.Call(HandleFlapRequest);
  }

  private void FixedUpdate()
  {
    if(!Alive) return;

    // Only x is forced each physics step, so gravity and Flap still control y.
    Body.velocity = new Vector2(ForwardSpeed, Body.velocity.y);
    Animator.SetFloat("velocity_y",Body.velocity.y);
  }

  /// <summary>
  /// 小鸟死亡
  /// </summary>
  public Coroutine Kill()
  {
    Alive = false;

    ColorChangeParticles.SetActive(false);
    // The coroutine is returned so a caller can yield until the death sequence ends.
    return StartCoroutine(StepDeath());
  }

  /// <summary>
  /// 重置小鸟
  /// </summary>
  public void Reset()
  {
    Body.velocity = Vector2.zero;

    // The values from DataHolder replace whatever speeds were set in the inspector.
    FlapSpeed = DataHolder.Data.FlapSpeed;
    ForwardSpeed = DataHolder.Data.ForwardSpeed;

    Alive = true;
    JetpackAnimatorTrigger.ResetAll(Animator);
    Animator.SetTrigger(JetpackAnimatorTrigger.FallDown);
    // This restores gravity, which StepDeath sets to zero at the end of the death sequence.
    Body.gravityScale = 4; // 重力系数
  }

  public void Flap()
  {
    if(!Alive) return;
    PlaySound(SoundPack.FlapSounds,0.3f);
    // The flap replaces the y velocity instead of adding to it, so any speed from falling is
    // discarded.
    Body.velocity = new Vector2(Body.velocity.x, FlapSpeed);
    // Clearing all triggers first leaves ActivateJetpack as the only pending trigger.
    JetpackAnimatorTrigger.ResetAll(Animator);
    Animator.SetTrigger(JetpackAnimatorTrigger.ActivateJetpack);
    JetpackTrail.Play();
  }

  /// <summary>
  /// 切换颜色
  /// </summary>
  public void SetBirdColor(ColorSwitcher switcher)
  {
    SetSegmentColor(switcher.segment,switcher.ColorIndex);
    ShowColorParticles();
  }

  /// <summary>
  /// 设置小鸟颜色
  /// </summary>
  public void SetSegmentColor(Segment segment,int color_index)
  {
    _color_element.segment = segment;
    _color_element.SetElementColor(color_index);
    // The trail takes the color after it is resolved, so a segment palette and the global map both
    // apply.
    UpdateParticleColor(_color_element.color);
  }

  /// <summary>
  /// 激活小鸟下落效果
  /// </summary>
  IEnumerator StepDeath()
  {
    // 将小鸟设置为不激活状态
    Animator.gameObject.SetActive(false);
    yield return null;

    // 显示小鸟死亡播放特效
    GameObject particles_entity = Instantiate(DeathParticles);
    // The copy takes the template's parent and transform, so it appears exactly where the inactive
    // template sits.
    particles_entity.transform.parent = DeathParticles.transform.parent;
    particles_entity.transform.position = DeathParticles.transform.position;
    particles_entity.transform.rotation = DeathParticles.transform.rotation;
    particles_entity.transform.localScale = DeathParticles.transform.localScale;
    particles_entity.SetActive(true);

    PlaySound(SoundPack.DeathSounds,1f);

    // Realtime waiting makes the death show last the same time even when Time.timeScale is
    // changed.
    yield return new WaitForSecondsRealtime(DataHolder.Instance.generalData.DeathShowTime);
    // With gravity at zero, the body stops speeding up downward once the show is over.
    Body.gravityScale = 0f;
  }

  private void ShowColorParticles()
  {
    _color_shift_particles = Instantiate(ColorChangeParticles);
    _color_shift_particles.transform.parent = transform;
    _color_shift_particles.transform.position = transform.position;
    _color_shift_particles.SetActive(true);

    // 将颜色变化粒子的颜色设置为小鸟的颜色
    var p_system = _color_shift_particles.GetComponent<ParticleSystem>();
    var main_module = p_system.main;
    // The burst uses the bird's RGB with the prefab's own start alpha.
    main_module.startColor = _color_element.color.SetAlpha(main_module.startColor.color.a);


    // Each burst removes itself after one cycle of its main duration.
    Destroy(_color_shift_particles, main_module.duration);
  }

  private void PlaySound(List<AudioClip> clips, float volume)
  {
    Audio.volume = volume;
    Audio.clip = clips.GetRandom();
    Audio.Play();
  }

  /// <summary>
  /// 处理扑动请求
  /// </summary>
  private void HandleFlapRequest(object sender, EventArgs args)
  {
    // Only a touch that flaps restarts the wait. With an interval of 0.6, touches at 0.0, 0.5 and
    // 1.0 flap at 0.0 and 1.0.
    if(Time.time - _touch_time > flapInterval)
    {
      Flap();
      _touch_time = Time.time;
    }
  }

  /// <summary>
  /// 更新粒子颜色
  /// </summary>
  private void UpdateParticleColor(Color target_color)
  {
    // With the same color at both ends and full alpha, the gradient is one constant opaque color.
    var color_keys = new GradientColorKey[]
    {
      new GradientColorKey(target_color, 0.0f), 
      new GradientColorKey(target_color, 1.0f) 
    };
          
    var alpha_keys = new GradientAlphaKey[]
    {
      new GradientAlphaKey(1.0f, 0.0f), 
      new GradientAlphaKey(1.0f, 1.0f) 
    };

    var gradient = new Gradient();
    gradient.SetKeys(color_keys, alpha_keys);

    ParticleSystem.MainModule main_module = JetpackTrail.main;
    // Assigning through the MainModule struct writes to the trail's particle system.
    main_module.startColor = gradient;
    
  }
}
