/*
 * Stores and restores level layouts as XML. Load deserializes the Resources TextAsset
 * "LevelXml/level<num>" into a LevelData. Save runs Check, which rebuilds the shared _tempsquares
 * from each child of the gaming panel and from the two star values. It then writes that data as
 * UTF-8 XML to level<SaveLevel>.xml under Application.dataPath/Resources/LevelXml. _allObjs is set
 * only in Start, and Check, Save and SnapToGrid all rely on it.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Security;
using System.Security.Cryptography;

public class LoadXml : MonoBehaviour {
	string _fileName="Level_information.xml";
	Transform _allObjs;//所有物体
	string _fileLocation;
	string  _data;
	LevelData _tempsquares=new LevelData();
	basic_square _temdata;
	public int SaveLevel;
	public int LoadLevel;
	public int Star2, Star1;
	Vector3 _tempV;

	void Awake(){
		_fileLocation=Application.dataPath;
		
	}
	void Start () {
	
	_allObjs = PanelMannger.GetPanelManager ("gaming_panel").mainPanel.transform;

 
	}
	
	public LevelData Load(int num){

		// Resources.Load takes the path without an extension, so there is no ".xml" here, unlike
		// the name Save writes.
		_fileName="level"+num;
		TextAsset TX_text = Resources.Load ("LevelXml/"+_fileName) as TextAsset;
		_tempsquares = DeserializeObject (TX_text.text) as LevelData;

		return _tempsquares;
	}
	


	void Save(){//保存到指定文件夹

		Check ();
		
		_fileName="level"+SaveLevel+".xml";
		FileInfo t = new FileInfo(_fileLocation+"/Resources/LevelXml/" + _fileName);
		if(t.Exists){
			t.Delete();
		}

		StreamWriter sw =t.CreateText();

		_data=SerializeObject(_tempsquares);

				sw.WriteLine(_data);

								
						//关闭流

			sw.Close();
	}

	/// <summary>
	/// Maps a coordinate onto the points 5.25, 3.75, 2.25 and so on, 1.5 apart: num counts the 1.5
	/// steps needed to lift value to at least 5. For example, 2 needs two steps and gives 2.25, 3.6
	/// gives 3.75, and 5 or more gives 5.25.
	/// </summary>
	float accurate_value(float value){
		int num = 0;
		while (value<5) {
			value+=1.5f;
			num++;
		}
		value=5.25f-num*1.5f;
		return value;
	}

	/// <summary>
	/// Snaps one child per frame, starting from the last child; _tempV.z is never set in this
	/// class, so every snapped child gets z 0.
	/// </summary>
	IEnumerator SnapToGrid() {
		int length = this._allObjs.childCount-1;
		while (length>=0) {
			this._tempV.x = this.accurate_value(this._allObjs.GetChild(length).localPosition.x);
			this._tempV.y = this.accurate_value(this._allObjs.GetChild(length).localPosition.y);
			this._allObjs.GetChild(length).localPosition = this._tempV;
			yield return null;
			length--;
		}
	}

	void Check(){

		int length = _allObjs.childCount;
		Debug.Log (length);
		_tempsquares.objs=new basic_square[length];//保存数据
		_tempsquares.star_1 = Star1;
		_tempsquares.star_2 = Star2;
		int i = 0;
		
		// Even though the loop runs backwards, child j still lands in objs[j]. Positions are
		// stored in world space, and a tag not listed in the switch gets type 0.
		for(int j=length-1;j>=0;j--){
			_temdata = new basic_square();
			_temdata.x=_allObjs.GetChild(j).position.x;
			_temdata.y=_allObjs.GetChild(j).position.y;
			switch (_allObjs.GetChild(j).tag) {
			case "Muban":
				i=2;
				break;
			case "Bomb":
				i=6;
				break;
			case "Iron":
				i=3;
				break;
			case "Killer":
				i=7;
				break;
			case "Npc":
				i=5;
				break;
			case "Square":
				i=1;
				break;
			case "Zombiz":
				i=4;
				break;
			default:
				i=0;
				break;
			}
			_temdata.type=i;

			_tempsquares.objs[j]=_temdata;


	}
	} 
	
	static string UTF8ByteArrayToString(byte[] characters) { 
		
		UTF8Encoding encoding = new UTF8Encoding(); 
		return encoding.GetString(characters); 
	} 
	
	static byte[] StringToUTF8ByteArray(string pXmlString) { 
	
		UTF8Encoding encoding = new UTF8Encoding(); 
		return encoding.GetBytes(pXmlString); 
	} 
	
	static string SerializeObject(object pObject) { 
	
		MemoryStream memoryStream = new MemoryStream(); 
		XmlSerializer xs = new XmlSerializer(typeof(LevelData)); 
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8); 
 
		xs.Serialize(xmlTextWriter, pObject); 
		return UTF8ByteArrayToString(memoryStream.ToArray()); 
 
		
	} 
	
	/// <summary>
	/// Reverses SerializeObject: the string is re-encoded to UTF-8 bytes and read back as a
	/// LevelData.
	/// </summary>
	static object DeserializeObject(string pXmlizedString) { 
		
		XmlSerializer xs = new XmlSerializer(typeof(LevelData)); 
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString)); 
 
		return xs.Deserialize(memoryStream); 
 

		
	}
	}
