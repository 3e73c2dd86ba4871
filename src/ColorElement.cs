/*
 * Stores a color index, resolves it to a color, and paints every cached sprite renderer with that
 * color. Colors come from the parent Segment's palette when there is one, and from the global
 * ColorMap otherwise. Reset retags the object, picks an index (random, taken from a list, or
 * fixed), clamps it to the ColorMap range, and applies it.
 */
using System.Collections.Generic;
using System.Linq;
using FlappyColors.Runtime.Data;
using UnityEngine;

public class ColorElement : MonoBehaviour
{
  public bool RandomIndex;
  public int ColorIndex = 1;
  public Color color;

  public List<SpriteRenderer> srList = new List<SpriteRenderer>();

  public Segment segment;

  //目标 Tagged ColorElement 对象可能会根据 RandomIndexList.Count（随机索引列表长度） 的值影响颜色分配行为：
  public List<int> RandomIndexList = new List<int>();


  private void Awake()
  {
    // 如果序列化的spriteRenderer为空，获取自身和子对象的spriteRenderer
    if(srList == null || srList.Count ==0)
    {
      // GetComponentsInChildren includes this object and its active children only.
      srList = GetComponentsInChildren<SpriteRenderer>().ToList();
    }
  }



  /// <summary>
  /// mono的生命周期，用于在编辑器下检查对象
  /// </summary>
  public void Reset()
  {


    // 获取父对象的色节（segment）
    segment = GetComponentInParent<Segment>();

    // 如果对象没有绑定Player tag，更改tag标签为ColorElement
    if(!gameObject.CompareTag("Player"))
    {
      gameObject.tag = "ColorElement";
      for(int i = 0; i < transform.childCount; i++)
      {
        Transform child_trans = transform.GetChild(i);

        if(!child_trans.CompareTag("ColorElement"))
        {

        }
      }
    }


    // 如果当前对象不存在颜色映射表实例，退出。
    if (ColorMap.Instance == null)
      return;

    // 如果RandomIndex为真，随机颜色。否则使用指定色号（在颜色映射表中）
    if (RandomIndex)
    {
      ColorIndex = ColorMap.Instance.GetRandomIndex();
    }

    if(RandomIndexList.Count > 0)
    {
      // Random.Range with ints excludes the upper bound, so a list of {2, 5} yields 2 or 5.
      ColorIndex = RandomIndexList[Random.Range(0,RandomIndexList.Count)];
    }

    // 控制颜色索引在颜色映射表数量范围内
    if (ColorIndex > ColorMap.Instance.Colors.Count - 1)
      ColorIndex = ColorMap.Instance.Colors.Count - 1;
    if (ColorIndex < 0)
      ColorIndex = 0;

    // 对自身进行颜色渲染
    SetElementColor(ColorIndex);


  }






  /// <summary>
  /// No clamping happens here, so the index must be valid for the palette chosen in FindColor.
  /// </summary>
  public Color SetElementColor(int color_index)
  {
    // 设置当前色号
    ColorIndex = color_index;

    // 查找相应色彩
    color = FindColor(color_index);
    // Sprite渲染器应用颜色
    foreach (var spriteRenderer in srList)
    {
      spriteRenderer.color = color;
    }

    // 返回应用的颜色
    return color;
  }

  /// <summary>
  /// 查找相应色彩
  /// </summary>
  private Color FindColor(int color_index)
  {
    // 如果没有色节组件查颜色映射表
    if (segment == null)
    {
      return ColorMap.Instance.GetAt(color_index);
    }
    else
      // 如果有色节组件，从色节组件的色板中查找
      return segment.colorList[color_index];
  }

}
