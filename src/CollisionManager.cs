/*
 * Routes the static 2D collision and trigger events from ColliderTriggerReporter2D to gameplay
 * effects. Trigger events handle three cases that are checked independently: the player entering a
 * switcher, a switcher touching something, and a shockwave touching anything that is not the
 * player. A collision between the player and an obstacle of a different color ends the game once,
 * through GM when it exists and otherwise through LevelDriver. Bird.Instance has to be set before
 * such a collision happens.
 */
using System;
using FlappyColors.Runtime.Components.DriverComponents;
using FlappyColors.Runtime.Components.PlayerComponents;
using FlappyColors.Runtime.Components.UIComponents;
using FlappyColors.Runtime.Extensions.ColorElementExtensions;
using FlappyColors.Runtime.Utilities.CollisionUtilities;
using HyperCasual.Core.Data;
using UnityEngine;

public class CollisionManager : MonoBehaviour
{
  public GameObject DestructionParticles;

  public static CollisionManager Instance { get; private set; }

  public static bool Exists => Instance != null;


  private void Awake()
  {
    // 从资源目录加载销毁粒子特效
    DestructionParticles = Resources.Load<GameObject>("Particles/ObjectDestroyed");

    // 注册各种碰撞事件回调
    ColliderTriggerReporter2D.CollisionEnterEvent+=ColliderTriggerReporter2D_CollisionEnterEvent;
    // The handlers are static events, so they fire for every reporter in the scene.
    ColliderTriggerReporter2D.TriggerEnterEvent+=ColliderTriggerReporter2D_TriggerEnterEvent;

    // 设置单例引用
    Instance = this;
  }

  /// <summary>
  /// 处理2D触发器进入事件
  /// </summary>
  private void ColliderTriggerReporter2D_TriggerEnterEvent(UnityEngine.GameObject entity, UnityEngine.GameObject other)
  {
    // 颜色切换器触发
    if(entity.CompareTag("Player") && other.CompareTag("Switcher"))
    {
      ApplyCollisionOperation.ColorChange(other);
    }

    // 颜色切换器销毁障碍物
    if(entity.CompareTag("Switcher"))
    {
      // Any object a switcher touches gets destroyed, as long as it has both a Rigidbody2D and a
      // ColorElement.
      TriggerObstacleDestruction(other);
    }

    // 冲击波销毁非玩家物体
    if(entity.CompareTag("ShockWave") && !other.CompareTag("Player"))
    {
      ApplyCollisionOperation.Shockwave(entity,other);
    }

  }

  /// <summary>
  /// 触发障碍物销毁
  /// </summary>
  /// <param name="target">要销毁的目标对象</param>
  public void TriggerObstacleDestruction(GameObject target)
  {
    // 获取目标刚体和色彩元素组件
    Rigidbody2D target_rb = target.GetComponent<Rigidbody2D>();
    // Objects that lack either component are left untouched.
    if (target_rb == null) return;
    ColorElement target_color = target.GetComponent<ColorElement>();
    if (target_color == null) return;

    // 禁用目标对象并生成销毁粒子特效
    target.SetActive(false);
    GameObject particle_entity = Instantiate(DestructionParticles);
    particle_entity.transform.position = target.transform.position;
    particle_entity.SetActive(true);

    // 设置粒子颜色为目标颜色
    var p_system = particle_entity.GetComponent<ParticleSystem>();
    var main_module = p_system.main;
    try
    {
      // The particles take the target's color as it is at the moment of destruction.
      main_module.startColor = target.GetComponent<ColorElement>().color;
    }
    catch (Exception)
    {
      Debug.LogError($"can't get color element for object: {target}");
    }
    Destroy(particle_entity,main_module.duration);

  }


  /// <summary>
  /// 碰撞进入事件回调 - 处理2D空间内碰撞检测，玩家与障碍物相撞时触发游戏结束。
  /// </summary>
  /// <param name="entity">发生碰撞的主体实体（应为玩家对象）</param>
  /// <param name="other">碰撞的目标实体（应为障碍物对象）</param>
  private void ColliderTriggerReporter2D_CollisionEnterEvent(UnityEngine.GameObject entity, UnityEngine.GameObject other)
  {
    // 获取玩家色彩的色彩元素组件
    ColorElement player_color = entity.GetTaggedColorElement("Player");

    // 如果即没有获取到玩家色彩元素组件
    if (player_color == null)
    {
      return;
    }

    // 获取障碍物的色彩元素组件
    ColorElement other_color = other.GetTaggedColorElement("ColorElement");

    // 如果即没有获取到障碍物色彩元素组件
    if(other_color == null)
    {
      return;
    }

    // Compare colors and trigger game over
    if(player_color.color != other_color.color && other_color.ColorIndex != 0)
    {
      // 如果小鸟是无敌状态
      if(Bird.Instance.Immortal)
      {
        return;
      }

      // 如果小鸟已经死亡
      if(Bird.Instance.Alive == false)
      {
        return;
      }

      // 设置小鸟为未存活状态
      Bird.Instance.Alive = false;

      HyperCasual.Core.Data.Event gameOver = GM.Exists ? GM.Instance.GameOver : LevelDriver.Instance.GameOver;

      // 触发游戏结束事件
      gameOver.Send();
    }
  }
}
