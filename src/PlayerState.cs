/*
 * Base for every player state. Each state holds a table from transition to target state ID, which
 * AddTransition fills and GetOutputState reads. Subclasses override the enter, leave, per-frame,
 * physics-step and click hooks, and request moves through fsm.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
/* 定义状态机的抽象类，所有的状态类都继承于该类 */
public abstract class PlayerState
{
    /* 状态编号*/
    protected StateID stateID;
    public StateID ID { get { return stateID; } }

    /* 玩家状态机*/
    public StateSystem fsm;

    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    /// <summary>
    /// Null transitions, null targets and a transition that is already mapped are ignored without
    /// error, so the first mapping for a transition wins.
    /// </summary>
    public void AddTransition(Transition trans, StateID id)
    {
        if (trans == Transition.NullTransition)
            return;
        if (id == StateID.NullStateID)
            return;
        if (map.ContainsKey(trans))
            return;

        map.Add(trans, id);
    }

    public void DeleteTransition(Transition trans)
    {
        if (!map.ContainsKey(trans))
            return;
        map.Remove(trans);
    }

    /// <summary>
    /// An unmapped transition yields NullStateID rather than throwing.
    /// </summary>
    public StateID GetOutputState(Transition trans)
    {
        if (map.ContainsKey(trans))
            return map[trans];
        return StateID.NullStateID;
    }

    /* 进入该状态时进行的操作 */
    public virtual void DoBeforeEntering()
    { }

    /* 离开该状态时进行的操作 */
    public virtual void DoBeforeLeaving()
    { }

    /*在该状态下每帧要进行的操作，子类通过重写该方法实现自己个性化的逻辑*/
    public abstract void DoUpdate();

    /*在该状态下每次物理刷新要进行的操作，子类通过重写该方法实现自己个性化的逻辑*/
    public virtual void DoFixUpdate() { }

    /*在该状态下鼠标被按下要进行的操作，子类通过重写该方法实现自己个性化的逻辑*/
    public abstract void OnClick();

}
