/*
 * Builds each level from loaded square data using pools of pre-made square objects, counts the
 * player's steps against two star thresholds, and reports when the last person is eaten or the
 * tracked list of squares empties. Start fills seven queues with inactive copies under the object
 * tagged all_squares. product_level takes one copy per data entry from the matching queue and
 * places it under the gaming panel, and the recycle methods put copies back. Awake must find that
 * parent before Start fills the pools, and step_clear and step_check read _squares, so they need
 * product_level to have run first. The temp field is reused as scratch by init_squares, Eat_Npc
 * and parsdata.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Assets.Scripts
{
	public class LevelProduct:MonoBehaviour
	{
		private static LevelProduct instance;
		private Vector3[,] _positons;
		private Vector3 _tempV;
		/// <summary>
		/// Returns the component already in the scene, or adds one to a new GameObject, whose Awake
		/// then needs an object tagged all_squares.
		/// </summary>
		public static LevelProduct Instance{ 
			get{
				if (instance == null) { 
					instance = FindObjectOfType (typeof(LevelProduct)) as LevelProduct;
					if (instance == null)
						instance = new GameObject ("LevelProduct").AddComponent<LevelProduct> ();
				}
				return instance;
			} 
		}

		/// <summary>
		/// Squares added through Add_squares; when Del_squares empties this list the turn-over
		/// event fires.
		/// </summary>
		public List<Transform> DownObject;
		/// <summary>
		/// People still on the board; Eat_Npc removes them and passes the level when none are left.
		/// </summary>
		public List<Transform> NpcObject;

		public Transform normal_square;
		public Transform bomb_square;
		public Transform muban_square;
		public Transform iron_square;
		public Transform zombie_square;
		public Transform npc_square;
		public Transform killer_square;

		private Transform temp;
		private Transform parent;
		private Transform main_panel;
		private LevelData _squares;
		/// <summary>
		/// Rotation of the gaming panel at Start; recycled squares are reset to it.
		/// </summary>
		private Quaternion ori_qua;
		tk2dTextMesh star_2;
		tk2dTextMesh star_1;
		tk2dTextMesh steps;
		/// <summary>
		/// Steps taken since step_clear, compared against the star thresholds.
		/// </summary>
		int step_count;
		/// <summary>
		/// Steps left as shown on screen; it counts down from star_1 and grows by 5 per purchase.
		/// </summary>
		int stepShowNum;
		/// <summary>
		/// Number of times the out-of-steps panel has been shown since step_clear; it sets the
		/// price.
		/// </summary>
		int addtimes;
		int cost;
		tk2dSprite hpSprite;
		
		Queue<Transform> normal_squares;
		Queue<Transform> bomb_squares;
		Queue<Transform> muban_squares;
		Queue<Transform> iron_squares;
		Queue<Transform> zombie_squares;
		Queue<Transform> npc_squares;
		Queue<Transform> killer_squares;

		void Awake()
		{
			parent = GameObject.FindGameObjectWithTag("all_squares").transform;
		}
		
		void Start()
		{
			step_count = 0;
			stepShowNum = 0;
			addtimes = 0;
			DownObject = new List<Transform>();
			NpcObject = new List<Transform>();
			main_panel = PanelMannger.GetPanelManager("gaming_panel").mainPanel.transform;

			star_2 = PanelMannger.GetPanelManager("game_play").childObjs[1].GetComponent<tk2dTextMesh>();
			star_1 = PanelMannger.GetPanelManager("game_play").childObjs[2].GetComponent<tk2dTextMesh>();
			steps = PanelMannger.GetPanelManager("game_play").childObjs[0].GetComponent<tk2dTextMesh>();
			hpSprite = PanelMannger.GetPanelManager("game_play").childObjs[4].GetComponent<tk2dSprite>();

			ori_qua = main_panel.transform.rotation;
			init_queue();
		}

		/// <summary>
		/// Pool sizes cap how many squares of each type one level can place: a level that needs a
		/// 46th normal square makes Dequeue throw InvalidOperationException.
		/// </summary>
		void init_queue(){
			normal_squares = new Queue<Transform>(45);
			bomb_squares = new Queue<Transform>(10);
			muban_squares = new Queue<Transform>(70);
			iron_squares = new Queue<Transform>(20);
			zombie_squares = new Queue<Transform>(10);
			npc_squares = new Queue<Transform>(10);
			killer_squares = new Queue<Transform>(5);

			init_squares(45,normal_square,normal_squares);
			init_squares(10,bomb_square,bomb_squares);
			init_squares(70,muban_square,muban_squares);
			init_squares(20,iron_square,iron_squares);
			init_squares(10,zombie_square,zombie_squares);
			init_squares(10,npc_square,npc_squares);
			init_squares(5,killer_square,killer_squares);
		}

		/// <summary>
		/// Each copy is parked at (200,0,0) under the pool parent and deactivated, so it does
		/// nothing until parsdata enables it.
		/// </summary>
		private void init_squares(int num,Transform suqares,Queue<Transform> list){
			for(int i=0;i<num;i++){
				temp = (Transform)Instantiate(suqares,new Vector3(200,0,0),Quaternion.identity);
				temp.parent = parent;
				temp.gameObject.SetActive(false);
				list.Enqueue(temp);
			}
		}

		void load_steps(int level){
			switch(level){
			case 1:
				star_2.text = (2)+"";
				star_1.text = (3)+"";
				break;
			}
		}

		public void product_level(int level)
		{
			_squares = GetComponent<LoadXml>().Load(level);
			// Index of the last entry; with an empty objs array it is -1 and the loop below places
			// nothing.
			int count = _squares.objs.Length-1;
			// Shows the gap between the two thresholds, e.g. star_1 20 and star_2 12 shows 8.
			star_2.text=(_squares.star_1-_squares.star_2)+"";
			star_1.text=0+"";
			switch(level){
			case 1:
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Ui_manager>().Go_help(1);
				break;
			case 4:
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Ui_manager>().Go_help(2);
				break;
			case 9:
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Ui_manager>().Go_help(3);
				break;
			case 14:
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Ui_manager>().Go_help(4);
				break;
			}
			// Level 31 shows the win screen and returns before any squares are placed.
			if (level == 31){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Ui_manager>().Go_win();
				return;
			}
			for (int i = count;i>=0;i--){
				parsdata(_squares.objs[i]);
			}
		}

		public void Add_Npc(Transform obj){
			NpcObject.Add(obj);
		}

		/// <summary>
		/// Swaps the eaten person for a pooled zombie at the same spot. Recycling first is harmless
		/// because reparenting keeps world position. The level passes only when the last person is
		/// eaten while ifalive is true.
		/// </summary>
		public void Eat_Npc(Transform obj){
			int NpcCount = NpcObject.Count;
			Music_control.GetInstance.SoundPlay("eated");
			if (NpcCount >0){
				temp = zombie_squares.Dequeue();
				temp.gameObject.SetActive(true);
				temp.rotation = Quaternion.identity;
				temp.parent = main_panel;
				recycle_npc(obj);
				temp.position = obj.position;
				NpcObject.Remove(obj);
				iTween.ShakePosition (temp.gameObject, new Vector3 (-0.5F, 0F, 1F), 0.1F);
				temp.GetComponent<Zom_square>().Start();
				// NpcCount was read before the Remove, so after this decrement it equals the
				// people left; with one person left it reaches 0 and the level passes.
				NpcCount-=1;
				if (GamingControl.ifalive){
					if (NpcCount==0){
						GamingControl.able = false;
						GameEventManager.TriggerGamePass();
					}
				}
			}
		}

		/// <summary>
		/// Walks children from the end because each recycle reparents the child out of main_panel,
		/// which shrinks childCount; a forward index would skip the child that slides into the
		/// freed slot. Children with other tags stay on the panel.
		/// </summary>
		public void recycle_all(){
			int count = main_panel.childCount;
			if (count == 0){
				return;
			}
			for(int i = count-1;i>=0;i--){
				switch (main_panel.GetChild(i).tag){
				case "Muban":recycle_muban(main_panel.GetChild(i));break;
				case "Bomb": recycle_bomb(main_panel.GetChild(i));break;
				case "Iron": recycle_iron(main_panel.GetChild(i));break;
				case "Killer":recycle_killer(main_panel.GetChild(i));break;
				case "Npc":recycle_npc(main_panel.GetChild(i));break;
				case "Square":recycle_normal(main_panel.GetChild(i));break;
				case "Zombiz":recycle_zom(main_panel.GetChild(i));break;
				}
			}
		}

		public void step_once(){
				stepShowNum -= 1;
				step_count += 1;
				// The star_1 test comes first, so once both thresholds are passed the later sprite
				// wins; with star_2 12 and star_1 20, step 12 shows sprite 28 and step 20 shows
				// sprite 13.
				if (step_count>=_squares.star_1){
					hpSprite.SetSprite(13);
				}else if(step_count>=_squares.star_2){
					hpSprite.SetSprite(28);
				}
			// The integer Random.Range excludes its upper bound, so TurnType is 1 or 2.
			int TurnType = Random.Range(1,3);
			if (TurnType==1){
				Music_control.GetInstance.SoundPlay("turnround_2");
			}else{
				Music_control.GetInstance.SoundPlay("turnround_3");
			}
			steps.text = stepShowNum+"";
		}

		public void CheckSteps(){
			// Fires only at exactly zero.
			if (stepShowNum == 0)
				ShowStepsPanl();
		}

		private void ShowStepsPanl(){
			PanelMannger.GetPanelManager("step_panel").Excute();
			PanelMannger.GetPanelManager("step_panel")
				.childObjs[2].GetComponent<tk2dTextMesh>().text = PlayerPrefs.GetInt("diamond",0)+"";
			// The price grows with each showing: 1, then 2, 4, 6 diamonds for the second, third
			// and fourth showing.
			cost = addtimes*2;
			if (cost == 0)
				cost = 1;
			PanelMannger.GetPanelManager("step_panel")
				.childObjs[0].GetComponent<tk2dTextMesh>().text = cost+"";
			addtimes +=1;
			// Clearing ifalive makes GamingControl ignore taps until step_add succeeds.
			GamingControl.ifalive = false;
		}

		public void step_add(){
			// Charges the cost set by the last ShowStepsPanl; on failure it opens the shop with a
			// not-enough-gems hint and the player stays blocked.
			if(ShopManager.GetInstance.AddStep(cost)){
				stepShowNum+= 5;
				steps.text = stepShowNum+"";
				PanelMannger.GetPanelManager("step_panel").mainPanel.SetActive(false);
				GamingControl.ifalive = true;
			}else{
				Debug.Log("宝石不足");
				PanelMannger.GetPanelManager("shop_panel").Excute();
				PanelMannger.GetPanelManager("shop_panel").mainPanel.GetComponent<ShopControl>().ShowHint("宝石不足");
			}
		}


		public void step_clear(){
			addtimes = 0;
			step_count = 0;
			// The player starts with star_1 steps, so running out means the one-star threshold has
			// already been reached.
			stepShowNum = _squares.star_1;
			hpSprite.SetSprite(15);
			steps.text = stepShowNum+"";	
		}

		/// <summary>
		/// With star_2 12 and star_1 20, 11 steps give 3 stars, 15 give 2 and 20 or more give 1.
		/// </summary>
		public int step_check(){
			int _star = 0;
			if (step_count<_squares.star_2)
			{	
				_star = 3;
			}else if (step_count<_squares.star_1){
				_star = 2;
			}else{
				_star = 1;
			}
			return _star;
		}

		/// <summary>
		/// Every recycle method reparents to the pool parent, restores the starting rotation,
		/// deactivates and enqueues; the zombie, person and bomb variants also reset their state so
		/// a reused copy starts fresh.
		/// </summary>
		public void recycle_normal(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.gameObject.SetActive(false);
			normal_squares.Enqueue(obj);
		}
		public void recycle_iron(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.gameObject.SetActive(false);
			iron_squares.Enqueue(obj);
		}
		public void recycle_zom(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.GetComponent<Zom_square>().SquareState = base_square_move.square_state.Alive;
			obj.gameObject.SetActive(false);
			zombie_squares.Enqueue(obj);
		}
		public void recycle_npc(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.GetComponent<Npc_square>().SquareState = base_square_move.square_state.Alive;
			obj.gameObject.SetActive(false);
			npc_squares.Enqueue(obj);
		}
		public void recycle_muban(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.gameObject.SetActive(false);
			muban_squares.Enqueue(obj);
		}
		public void recycle_bomb(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.GetComponent<Bomb_square>().Able = true;
			obj.gameObject.SetActive(false);
			bomb_squares.Enqueue(obj);
		}
		public void recycle_killer(Transform obj){
			obj.parent = parent;
			obj.rotation = ori_qua;
			obj.gameObject.SetActive(false);
			killer_squares.Enqueue(obj);
		}
		/// <summary>
		/// Type codes 1 to 7 pick normal, muban, iron, zombie, person, bomb and killer pools; type
		/// 0 clears temp so that cell stays empty.
		/// </summary>
		void parsdata(basic_square square)
		{
			switch(square.type)
			{
			case 0:temp = null;break;
			case 1:
				temp = normal_squares.Dequeue();
				break;
			case 2:
				temp = muban_squares.Dequeue();
				break;
			case 3:
				temp = iron_squares.Dequeue();
				break;
			case 4:
				temp = zombie_squares.Dequeue();
				break;
			case 5:temp = npc_squares.Dequeue();
				// Range 1 to 3 picks one of three sprites for each person, which is then tracked
				// in NpcObject.
				int Npc_type = Random.Range(1,4);
				switch (Npc_type){
				case 1:
					temp.GetComponent<tk2dSprite>().SetSprite(19);
					break;
				case 2:
					temp.GetComponent<tk2dSprite>().SetSprite(14);
					break;
				case 3:
					temp.GetComponent<tk2dSprite>().SetSprite(10);
					break;
				}
				Add_Npc(temp);
				break;
			case 6:
				temp = bomb_squares.Dequeue();
				break;
			case 7:
				temp = killer_squares.Dequeue();
				break;
			}
			if (temp != null){
				temp.gameObject.SetActive(true);
				// Parent is set before position, so the data's x and y land as world coordinates
				// at z 0.
				temp.parent = main_panel;
				_tempV.x = square.x;
				_tempV.y = square.y;
				_tempV.z = 0f;
				temp.transform.position = _tempV;
			}
		}

		public void Add_squares(Transform obj){
			DownObject.Add(obj);
		}

		/// <summary>
		/// The count is read before the Remove; when that removal brings it to 0 the turn is over.
		/// </summary>
		public void Del_squares(Transform obj){
			int count = DownObject.Count;
			if (count>0){
				DownObject.Remove(obj);
				count-=1;
				if (count == 0){
					GameEventManager.TriggeTrunOver();
				}
			}
		}

	}
}
