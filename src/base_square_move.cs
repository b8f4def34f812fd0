/*
 * Base class for grid blocks that fall together each round. While enabled, it subscribes its
 * virtual hooks to GameEventManager. On a TrunDown event it works out a landing height, registers
 * the block with LevelProduct and tweens it down with iTween. During the fall, OnChecking watches
 * for blocks dropping below y -10, recycles them by tag, and triggers game over for Npc or Zombiz.
 * Subclasses supply RoundBegin, Downing and DownOver, the last called by name when the fall tween
 * completes.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;
using Assets.Scripts;

public abstract class base_square_move : MonoBehaviour
{
    public enum square_state
    {
        Alive,
        Dead
    }

    protected UnityEngine.Vector3 TempV;
    private Ray _checkRay;
    private RaycastHit[] _hits;
    readonly LayerMask _layer = (1 << 10);
    private float _moveY;
    protected Color color;
    protected tk2dSprite sprite;
    //原始方向
    protected Quaternion OriQua;
    //动画组件
    protected tk2dSpriteAnimator Anim;
    protected bool Ifanim;
    protected square_state States;


    public square_state SquareState
    {
        get { return States; }
        set { States = value; }
    }


    private void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
        if (GetComponent<tk2dSpriteAnimator>() != null)
        {
            Anim = GetComponent<tk2dSpriteAnimator>();
        }
        //初始状态
        States = square_state.Alive;
        iTween.Init(gameObject);
    }

    /// <summary>
    /// Paired with OnDisable so that deactivated blocks receive no game or round events.
    /// </summary>
    void OnEnable()
    {
        GameEventManager.GameWin += GameWin;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GamePass += GamePass;
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameMenu += GameMenu;
        GameEventManager.TrunRound += TrunRound;
        GameEventManager.TrunDown += TrunDown;
        GameEventManager.TrunOver += TrunOver;
    }

    void OnDisable()
    {
        GameEventManager.GameWin -= GameWin;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GamePass -= GamePass;
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameMenu -= GameMenu;
        GameEventManager.TrunRound -= TrunRound;
        GameEventManager.TrunDown -= TrunDown;
        GameEventManager.TrunOver -= TrunOver;
    }

    void beforedown()
    {
        if (sprite != null)
        {
            // Restores full opacity, using the RGB stored in color, only when alpha is not already
            // 1.
            if (Math.Abs(sprite.color.a - 1) > 0)
            {
                color.a = 1;
                sprite.color = color;
            }
        }

        //运送smile不还原
        if (sprite.spriteId != 32 && sprite.spriteId != 29)
        {
            // Sprites 32 and 29 keep their current rotation; all others are reset to OriQua.
            transform.rotation = OriQua;
        }
        _checkRay = new Ray(transform.position, UnityEngine.Vector3.down);
        // Collects every collider below within 1000 units; objects on layer 10 define the surface
        // to land on.
        _hits = Physics.RaycastAll(_checkRay, 1000.0f);

        int index = 0;
        int offset = 1;
        float maxPoint = -10.0f;
        float currentHeight = transform.position.y;

        for (index = 0; index < _hits.Length; index++)
            if (_hits[index].transform.gameObject.layer == 10)
            {
                // -10 doubles as "nothing found yet", so the first layer-10 hit always replaces it
                // and later hits keep the highest point. With no layer-10 hit it stays -10.
                if (-10.0f == maxPoint)
                {
                    maxPoint = _hits[index].point.y;
                }
                else if (maxPoint < _hits[index].point.y)
                {
                    maxPoint = _hits[index].point.y;
                }
            }
            else
                continue;

        for (index = 0; index < _hits.Length; index++)
        {
            // offset starts at 1 and counts every hit, on any layer, lying above that surface;
            // each one raises the landing height by one 1.5-unit row.
            if (maxPoint < _hits[index].point.y)
            {
                offset++;
            }
        }

        // Example: height 2.25, surface -3 and nothing above it give offset 1, so 2.25 - (6.0 -
        // 1.5) = -2.25, which accurate_value leaves on the -2.25 row.
        _moveY = accurate_value(currentHeight - (Math.Abs(currentHeight - maxPoint + 0.75f) - offset * 1.5f));

        // True when the gap to the surface, measured in 1.5-unit rows, exceeds offset; with the
        // numbers above, 3.5 - 1 = 2.5 gives true.
        Ifanim = (((currentHeight - maxPoint) / 1.5f) - offset > 0);
    }

    /// <summary>
    /// Snaps a height onto the rows 3.75 - k*1.5 by counting 1.5 steps until the value reaches 4.
    /// For example, 1.0 takes two steps and gives 2.25, -2.25 takes five and gives -2.25, and any
    /// value of 4 or more takes none and gives 5.25.
    /// </summary>
    float accurate_value(float value)
    {
        int count = 0;
        while (value < 4.0f)
        {
            value += 1.5f;
            count++;
        }
        value = 3.75f - (count - 1) * 1.5f;
        return value;
    }

    public void TrunRound()
    {
        if ((gameObject.activeSelf) && (States == square_state.Alive))
        {
            RoundBegin();
        }
    }

    public void TrunDown()
    {
        if ((gameObject.activeSelf) && (States != square_state.Dead))
        {
            beforedown();
            // Registered before the tween starts; OnChecking removes it again with Del_squares if
            // it falls off the board.
            Assets.Scripts.LevelProduct.Instance.Add_squares(transform);
            Downing();
            // Moves only y, at speed 16 with linear easing. OnChecking runs on every tween update
            // and DownOver on completion.
            iTween.MoveTo(gameObject, iTween.Hash("y", _moveY, "speed", 16, "easetype", "Linear", "onupdate", "OnChecking", "oncomplete", "DownOver", "oncompletetarget", gameObject));
        }
    }

    public void BeginFadeTo(float alpha)
    {
        iTween.Stop(gameObject, "ValueTo");
        // The fade always starts from alpha 1 whatever the current alpha. Stopping any earlier
        // ValueTo first keeps two fades from writing the colour at once.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", alpha, "time", 0.13, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject, "oncomplete", "beforedown"));
    }

    public void OnUpdateTween(float value)
    {
        color.a = value;
        sprite.color = color;
    }

    /// <summary>
    /// itween动画中更新检查坠台方块的Y坐标,小于-10.0f回收
    /// </summary>
    private void OnChecking()
    {
        if (transform.position.y < -10.0f)
        {
            Debug.Log(transform.tag);
            GamingControl.able = false;
            switch (transform.tag)
            {
                case "Muban":
                    Assets.Scripts.LevelProduct.Instance.recycle_muban(transform);
                    break;
                case "Bomb":
                    Assets.Scripts.LevelProduct.Instance.recycle_bomb(transform);
                    break;
                case "Iron":
                    Assets.Scripts.LevelProduct.Instance.recycle_iron(transform);
                    break;
                case "Killer":
                    Assets.Scripts.LevelProduct.Instance.recycle_killer(transform);
                    break;
                case "Npc":
                    Assets.Scripts.LevelProduct.Instance.recycle_npc(transform); 
                    GameEventManager.TriggerGameOver();
                    break;
                case "Square":
                    Assets.Scripts.LevelProduct.Instance.recycle_normal(transform);
                    break;
                case "Zombiz":
                    Assets.Scripts.LevelProduct.Instance.recycle_zom(transform);
                    GameEventManager.TriggerGameOver();
                    break;
            }
            // Stopping the tween keeps OnChecking from handling the same block again on later
            // updates.
            iTween.Stop(gameObject);
            Assets.Scripts.LevelProduct.Instance.Del_squares(transform);
        }
    }

    /// <summary>
    /// 检查吞食
    /// </summary>
    protected RaycastHit[] check_eating()
    {
        // Slots are right, left, up and down. A slot holds a hit only when that neighbour lies
        // within 2 units along the ray's axis; otherwise it keeps the default RaycastHit.
        RaycastHit[] colliders = new RaycastHit[4];

        Ray rayRight = new Ray(transform.position, UnityEngine.Vector3.right);
        Ray rayLeft = new Ray(transform.position, UnityEngine.Vector3.left);
        Ray rayUp = new Ray(transform.position, UnityEngine.Vector3.up);
        Ray rayDown = new Ray(transform.position, UnityEngine.Vector3.down);

        RaycastHit hitRight;
        if (Physics.Raycast(rayRight, out hitRight))
        {
            if (Mathf.Abs((rayRight.origin - hitRight.point).x) < 2f)
            {
                colliders[0] = hitRight;
            }
        }

        RaycastHit hitLeft;
        if (Physics.Raycast(rayLeft, out hitLeft))
        {
            if (Mathf.Abs((rayLeft.origin - hitLeft.point).x) < 2f)
            {
                colliders[1] = hitLeft;

            }
        }
        RaycastHit hitUp;
        if (Physics.Raycast(rayUp, out hitUp))
        {
            if (Mathf.Abs((rayUp.origin - hitUp.point).y) < 2f)
            {
                colliders[2] = hitUp;
            }
        }

        RaycastHit hitDown;
        if (Physics.Raycast(rayDown, out hitDown))
        {
            if (Mathf.Abs((rayDown.origin - hitDown.point).y) < 2f)
            {
                colliders[3] = hitDown;
            }
        }
        return colliders;
    }

    public virtual void TrunOver()
    {
    }

    public virtual void GameStart()
    {
    }

    public virtual void GamePass()
    {

    }
    public virtual void GameOver()
    {
    }

    public virtual void GameWin()
    {
    }

    public virtual void GameMenu()
    {

    }

    public abstract void RoundBegin();

    public abstract void Downing();

    public abstract void DownOver();
}
