/*
 * Standalone block behaviour driven by GameEventManager rounds. On TrunRound the sprite fades to
 * 40% alpha over 0.15 seconds. The fade's completion calls beforedown, which restores full alpha,
 * resets rotation, measures the drop to the highest object named "square" below, and tweens down
 * to the grid row it finds. On TrunOver the block snaps its local position to the grid and, when
 * tagged Zombiz, probes its four neighbours for Npc objects. The other event handlers are empty.
 */
using UnityEngine;

public class test_square : MonoBehaviour {

    public UnityEngine.Vector3 temp_v;

    private Ray check_ray;      //坠落检查射线
    private RaycastHit[] hits;  //射线打中对象

    private float move_y;

    //这里保存初始方向
    public Quaternion ori_Qua;
    //定义透明色,用于淡入方块效果
    public Color white;
    //方块精灵引用(用于坠落前修改颜色)
    public tk2dSprite sprite;

    readonly LayerMask _layer = (1 << 10);



	void Awake () {
        sprite = gameObject.GetComponent<tk2dSprite>();
	}

    void OnEnable()
    {
        GameEventManager.GameWin += GameWin;
        GameEventManager.GameOver += GameOver;
        GameEventManager.GamePass += GamePass;
        GameEventManager.GameStart += GameStart;

        GameEventManager.TrunRound += TrunRound;
        GameEventManager.TrunOver += TrunOver;
    }

    void OnDisable()
    {
        GameEventManager.GameWin -= GameWin;
        GameEventManager.GameOver -= GameOver;
        GameEventManager.GamePass -= GamePass;
        GameEventManager.GameStart -= GameStart;

        GameEventManager.TrunRound -= TrunRound;
        GameEventManager.TrunOver -= TrunOver;
    }


    void Update()
    {

    }

    void beforedown()
    {
        transform.rotation = ori_Qua;
        white.a = 1;
        sprite.color = white;

        check_ray = new Ray(transform.position, UnityEngine.Vector3.down);
        hits = Physics.RaycastAll(check_ray, 1000.0f);

        int i = 0;
        int j = 1;
        // 0 marks "nothing found yet", so the first hit named "square" sets it and later ones keep
        // the highest point.
        float max_Y = 0;
        float start_Y = transform.position.y;
 

        //方块表面最上面的检测点
        for (; i < hits.Length; i++)
        {
            if(hits[i].transform.name == "square")
            {
                if (max_Y == 0)
                {
                    max_Y = hits[i].point.y;
                }
                //检测射中除自己外的方块，通过max记录最大Y值
                else if( max_Y < hits[i].point.y )
                {
                    max_Y = hits[i].point.y;
                }
            }
        }

        i = 0;

        // j starts at 1 and counts hits of any name above that point; each one adds one 1.5-unit
        // row to the landing height.
        for (; i < hits.Length; i++)
        {
            //检测射中除自己外的方块，及时更新最大点
            if (max_Y < hits[i].point.y )
            {
                j++;
            }
        }

        // Only .y is used; passing 4 as x needs no steps, so the discarded x is 5.25.
        move_y = accurate_position(4,(start_Y - (Mathf.Abs(start_Y - max_Y + 0.75f) - j*1.5f))).y;
        //检测最后需要移动的距离是否为方块高度整数
        if (hits.Length != Mathf.Abs(start_Y - max_Y + 0.75f)/1.5f)
        {
            // Skipped when the hit count equals the gap in 1.5-unit rows. For example, a start
            // 2.25 above the surface gives 3 / 1.5 = 2 rows, so with exactly two hits the block
            // stays where it is.
            iTween.MoveTo(gameObject, iTween.Hash("y", move_y, "speed", 15, "easetype", "EaseInOutQuart"));
        }
    }

    void TrunRound()
    {
        BeginFadeTo(0.4f);
    }


    void BeginFadeTo(float alpha)
    {
        iTween.Stop(gameObject, "ValueTo");
        // Stopping any running ValueTo first keeps an earlier fade from overwriting this one; the
        // fade starts from alpha 1 whatever the current value.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1,"to", alpha, "time", 0.15,  "onupdate", "OnUpdateTween", "onupdatetarget", gameObject,"oncomplete","beforedown"));
    }

    void OnUpdateTween(float value)
    {
        // Only alpha changes; the RGB comes from the white field.
        white.a = value;
        sprite.color = white;
    }

    /// <summary>
    /// 检查吞食
    /// </summary>
    void check_eating()
    {


        Ray rayRight = new Ray(transform.position, UnityEngine.Vector3.right);
        Ray rayLeft = new Ray(transform.position, UnityEngine.Vector3.left);
        Ray rayUp = new Ray(transform.position, UnityEngine.Vector3.up);
        Ray rayDown = new Ray(transform.position, UnityEngine.Vector3.down);

        RaycastHit hitRight;
        // Each direction reports only Npc-tagged hits closer than 1.5 units along its axis, and
        // does so only by a log message.
        if (Physics.Raycast(rayRight, out hitRight) && hitRight.transform.gameObject.tag == "Npc")
        {
            if (Mathf.Abs((rayRight.origin - hitRight.point).x) < 1.5f)
            {
                Debug.Log("touch1~~~~");
            }
        }

        RaycastHit hitLeft;
        if (Physics.Raycast(rayLeft, out hitLeft) && hitLeft.transform.gameObject.tag == "Npc")
        {
            if (Mathf.Abs((rayLeft.origin - hitLeft.point).x) < 1.5f)
            {
                Debug.Log("touch2~~~~");
            }
        }
        RaycastHit hitUp;
        if (Physics.Raycast(rayUp, out hitUp) && hitUp.transform.gameObject.tag == "Npc")
        {
            if (Mathf.Abs((rayUp.origin - hitUp.point).y) < 1.5f)
            {
                Debug.Log("touch3~~~~");
            }
        }

        RaycastHit hitDown;
        if (Physics.Raycast(rayDown, out hitDown) && hitDown.transform.gameObject.tag == "Npc")
        {
            if (Mathf.Abs((rayDown.origin - hitDown.point).y) < 1.5f)
            {
                Debug.Log("touch4~~~~");
            }
        }

        // Draws each ray to its hit point in the Scene view every time the check runs.
        Debug.DrawLine(rayRight.origin, hitRight.point);
        Debug.DrawLine(rayLeft.origin, hitLeft.point);
        Debug.DrawLine(rayUp.origin, hitUp.point);
        Debug.DrawLine(rayDown.origin, hitDown.point);
    }

    /// <summary>
    /// Snaps the local position to the grid; x and y are rounded independently and z is kept.
    /// </summary>
    public void TrunOver()
    {
        //soft accurate
        transform.localPosition = accurate_position(transform.localPosition.x, transform.localPosition.y);


        if (gameObject.tag == "Zombiz")
        {
            check_eating();
        }
    }




    /// <summary>
    /// Counts 1.5 steps until each coordinate reaches 4 and returns 3.75 - (count-1)*1.5. For
    /// example, y 0.5 takes three steps (2.0, 3.5, 5.0) and gives 0.75. The result is also written
    /// into temp_v.
    /// </summary>
    UnityEngine.Vector3 accurate_position(float positon_x, float positon_y)
    {
        int count_x = 0;
        int count_y = 0;

        while (positon_x < 4.0f)
        {
            positon_x += 1.5f;
            count_x++;
        }
        while (positon_y < 4.0f)
        {
            positon_y += 1.5f;
            count_y++;
        }

        temp_v = transform.localPosition;
        temp_v.x = 3.75f - (count_x - 1) * 1.5f;
        temp_v.y = 3.75f - (count_y - 1) * 1.5f;

        return temp_v;
    }



    public void GameStart()
    {

    }

    public void GamePass()
    {

    }

    public void GameOver()
    {

    }

    void GameWin()
    {

    }

}
