/*
 * Saves and reloads test data as XML in the app's persistent data folder. On first start,
 * FirstSave serializes the shared tempData wrapper once and writes that same string on ten lines,
 * but only if the file does not exist yet. Save rewrites the file the same way with new values.
 * Pressing the "load" button reads the ten lines back, deserializes each one into myData, and then
 * OnGUI shows the entry at index 2. SerializeObject and DeserializeObject convert between a
 * UserData object and a one-line UTF-8 XML string.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Xml;

/// <summary>
/// Plain data that ends up in the XML. XmlSerializer writes these public fields, and Ceshi4 is a
/// jagged array whose rows may differ in length.
/// </summary>
public class CeshiData
{
	public int Ceshi1;
	public int[][] Ceshi4;
}

/// <summary>
/// The root type that both XmlSerializer instances are built for, so each saved line is a UserData
/// element with the CeshiData nested under _iUser.
/// </summary>
public class UserData
{
	/// <summary>
	/// 注册自定义的事件
	/// </summary>
	public delegate void UserEvent(CeshiData UserData);

	/// <summary>
	/// 用户数据类
	/// </summary>
	public CeshiData _iUser =new CeshiData();

	/// <summary>
	/// 事件定义
	/// </summary>
	public event UserEvent _UserData;
	
	/// <summary>
	/// 设置用户的数据
	/// </summary>
	public void setUserData(CeshiData Data)
	{
		_iUser = Data;
	}
	
	/// <summary>
	/// 获取用户的数据
	/// </summary>
	public CeshiData getUserData()
	{
		return _iUser;
	}
	
	/// <summary>
	/// 触发事件
	/// </summary>
	public void Trigger_UserData()
	{
		// Handlers run only when at least one is attached; with none, nothing is called and
		// nothing is logged.
		if(_UserData!=null){
			_UserData(_iUser);
			Debug.Log("success222"); 
		}
	}
}

public class TestXML : MonoBehaviour 
{
	private CeshiData userdata_ = new CeshiData();
	private string _FileName = "CeshiData.xml";
		
	//	声明一个UserData类的一个数组
	UserData[] myData = new UserData[10];
	//	声明一个临时的UserData类
	UserData tempData = new UserData(); 

	private string c1;
	private string c2;
	private float c3;
	private int[] c4;

	private string _FileLocation;
	private string _data;
	private int i;

	private GUISkin GUISkin1;
	
	private int ShowData = 0;
	
	void Awake()
	{
		// Awake runs before Start, so the folder is known when FirstSave builds the file path from
		// it.
		_FileLocation = Application.persistentDataPath;
	}

	void Start()
	{
		FirstSave();
	}

	//	第一次存储游戏到xml文件中
	private void FirstSave()
	{
		//	为tempData赋予初始值
		tempData._iUser.Ceshi1 = 0;
		// Default contents written on first run: Ceshi1 is 0 and Ceshi4 is two one-element rows,
		// {{1},{1}}.
		tempData._iUser.Ceshi4 = new int[2][];
		tempData._iUser.Ceshi4[0] = new int[]{ 1 };
		tempData._iUser.Ceshi4[1] = new int[]{ 1 };
		StreamWriter sw;
		
		//	如果文件不存在，则创建文件并存储
		FileInfo t = new FileInfo(_FileLocation+"/"+ _FileName);
		
		//	判断文件是否存在
		if(!t.Exists)
		{
			//如果此文件不存在则创建
			sw = t.CreateText();
			
			//将其类转化为string类型的_data
			_data = SerializeObject(tempData);
			//依次将数组中的10个数据写出到文件中
			for (i=0;i<10;i++)
			{
				Debug.Log("11");
				// Each line is a complete XML document for the same object, and Load depends on
				// there being ten of them.
				sw.WriteLine( _data);
			}
			sw.Close();
		}
	}
	
	private void Save(int sc1, int[][] sc4)
	{
		//	为需要存储的数据赋值
		tempData._iUser.Ceshi1 = sc1;
		// The caller's array is stored by reference in tempData, not copied, before it is
		// serialized.
		tempData._iUser.Ceshi4 = sc4;
		StreamWriter sw;

		//	先删除Xml文件再重新创建
		FileInfo t = new FileInfo(_FileLocation+"/"+_FileName);
			t.Delete();
		//创建文件
		sw = t.CreateText();

		//	将类转换为string类型
		_data = SerializeObject(tempData);

		//	依次将数组中的10个数据写出到文件中
		for (i=0;i<10;i++)
		{
			sw.WriteLine( _data);
		}
		sw.Close();
	}

	//	从xml文件中读取存储游戏
	private void Load()
	{
		StreamReader sr = File.OpenText(_FileLocation+"/"+_FileName);
		
		// Reads a fixed ten lines into the ten slots of myData, replacing whatever those slots
		// held before.
		for (i=0;i<10;i++)
		{
			//	读取每一行的数据
			_data = sr.ReadLine();

			//	将每一行读出的string类型的数据转化为UserData类，并赋予myData数组
			myData[i] = (UserData)DeserializeObject(_data);
		}
		sr.Close();
	}
	
	void OnGUI()
	{
		GUI.skin = GUISkin1;
		
		if (GUI.Button(new Rect(0,0,100,40),"save"))
		{
		}
		
		//	按下Load进行游戏的载入
		if (GUI.Button(new Rect(200,0,100,40),"load"))
		{
			Load();
			ShowData = 1;
		}
		//	是否输出数据
		if (ShowData == 1)
		{
			// Only the entry at index 2 is displayed; Ceshi1 is turned into text by concatenating
			// it with an empty string.
			GUI.Label(new Rect(170,223,100,50),myData[2]._iUser.Ceshi1+string.Empty);

			// Numbers within a row are joined by spaces and rows by commas, so the default
			// {{1},{1}} shows "1,1" and {{1,2},{3}} would show "1 2,3".
			GUI.Label(new Rect(470,382,100,50),string.Join(",",System.Array.ConvertAll(myData[2]._iUser.Ceshi4,row => string.Join(" ",System.Array.ConvertAll(row,n => n.ToString())))));
		}
	}

	/// <summary>
	/// 将UTF8编码的字节数组转化为字符串
	/// </summary>
	private string UTF8ByteArrayToString(byte[] characters)
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		
		return encoding.GetString(characters);
		
	}

	/// <summary>
	/// 将字符串转化为UTF8编码的字符数组
	/// </summary>
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		
		return encoding.GetBytes(pXmlString);
		
	}
	
	/// <summary>
	/// 将对象序列化为XML
	/// </summary>
	private string SerializeObject(object pObject)
	{
		//开辟可写的内存空间
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(UserData));
		
		//	将当然其中的数据要写入到流之后再读出来
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream,Encoding.UTF8);
		// XmlTextWriter adds no indentation or line breaks by default, so the document stays on
		// one line, which is what lets Load split the file with ReadLine.
		xs.Serialize(xmlTextWriter, pObject);
		
		//	将读出的string类型的XML格式的数据返回
		return UTF8ByteArrayToString(memoryStream.ToArray());
	}
	
	/// <summary>
	/// 将XML转换为对象
	/// </summary>
	private object DeserializeObject(string pXmlizedString)
	{

		//	new出反序列化的序列类
		XmlSerializer xs = new XmlSerializer(typeof(UserData));
		//	新开辟内存空间
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
	
		//	将string类型的XML数据转化成UserData类的对象
		return xs.Deserialize(memoryStream);
	}
}
