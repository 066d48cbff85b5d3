/*
 * Groups an array of Block children so they can be initialized, broken, pushed out or reset
 * together. The three Init variants follow one pattern: store the death color, set blockCount,
 * reset the scale, then activate each Block, run that Block's matching init routine and point its
 * myParent back at this head. Later calls such as OnLevelUpOut and SetLevelZero act on the blocks
 * already set up here.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlockHead : MonoBehaviour {
    public Block[] MyBlocksArray;
    public Color BlockDeadColor;
    public int blockCount;
    public int GoalCount;
    public bool IsBoss;
    [Range(0.0f, 1.0f)]
    public float Percentage;

    /// <summary>
    /// 블럭 셋팅(hp, 그리고 레벨)
    /// </summary>
    public void Init(int HP, int level, Color blockDeadColor) {
        BlockDeadColor = blockDeadColor;
        // A boss head counts as one block however many Block children it holds, while a non-boss
        // head with 4 blocks starts at 4.
        blockCount = IsBoss ? 1 : MyBlocksArray.Length;
        transform.localScale = Vector3.one;
        for(int i = 0; i < MyBlocksArray.Length; i++) {
            MyBlocksArray[i].gameObject.SetActive(true);
            MyBlocksArray[i].Init(HP, level);
            MyBlocksArray[i].myParent = this;
        }
    }

    public void InitUpTo20(int HP, int level, Color blockDeadColor) {
        BlockDeadColor = blockDeadColor;
        blockCount = IsBoss ? 1 : MyBlocksArray.Length;
        transform.localScale = Vector3.one;
        for(int i = 0; i < MyBlocksArray.Length; i++) {
            MyBlocksArray[i].gameObject.SetActive(true);
            MyBlocksArray[i].InitUpto20(HP, level);
            MyBlocksArray[i].myParent = this;
        }
    }
    public void Init50BossBlock(int HP, int level, Color blockDeadColor) {
        BlockDeadColor = blockDeadColor;
        // Unlike the other two inits, blockCount is forced to one here whatever IsBoss says.
        blockCount = 1;
        transform.localScale = Vector3.one;
        for (int i = 0; i < MyBlocksArray.Length; i++) {
            MyBlocksArray[i].gameObject.SetActive(true);
            MyBlocksArray[i].Init50BossBlock(HP, level);
            MyBlocksArray[i].myParent = this;
        }
    }

    /// <summary>
    /// 블럭들을 모두 터트림
    /// </summary>
    public void GetArrayBlockBroke() {
        // AddForceDead is called on every block in the array, active or not.
        for(int i =0; i<MyBlocksArray.Length; i++) {
            MyBlocksArray[i].AddForceDead();
        }
    }



    /// <summary>
    /// 블럭 레벨 Up
    /// </summary>
    public void OnLevelUpOut(float scalingTime, Ease scalingEase) {
        for (int i = 0; i < MyBlocksArray.Length; i++) {
            // Only active blocks are pushed out, and the head's layer becomes 18 only if at least
            // one block is active.
            if (MyBlocksArray[i].isActiveAndEnabled) {
                transform.gameObject.layer = 18;
                MyBlocksArray[i].level = 1;
                MyBlocksArray[i].AddForceOut(scalingTime, scalingEase);
            }
        }
    }

    /// <summary>
    /// 레벨 제로.
    /// </summary>
    public void SetLevelZero() {
        // Every block, including inactive ones, ends at level 0 with 1 HP.
        for (int i = 0; i < MyBlocksArray.Length; i++) {
            MyBlocksArray[i].level = 0;
            MyBlocksArray[i].CurrentHP = 1;
            MyBlocksArray[i].SetShoveTrigger(true);
        }
    }




}
