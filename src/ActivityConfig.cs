/*
 * Builds, once per process, a two-level lookup from an embedded table of pipe-separated rows: the
 * outer key is the first column (levelType) and the inner key is the difficultId column.
 * Instance() creates the single object under double-checked locking. The three-argument get,
 * getInt and getFloat turn a column name into an index with getTypeNum and read that cell of the
 * matching row. The row-based overrides required by csvDataParent do little here: get(row, key)
 * returns an empty string for any known key, and num and getDataArray() return 0 and null.
 */
using UnityEngine;
using System.Collections.Generic ;

public class ActivityConfig : csvDataParent {
	
	/// <summary>
	/// Column names in the same order as the cells of each row; a name's position here is the index
	/// used to read a row.
	/// </summary>
	private const  string keyNameArrayStr = "levelType|mapId|explain|difficultId|lockCondition1|lockCondition2|stuffReward|goldReward|onePercent|twoPercent|stamina|staminaByWin|icon";
	/// <summary>
	/// Each row has 13 cells matching the names above. Rows of one levelType must be adjacent, and
	/// difficultId must be unique within a type. Cells containing '&lt;' are kept as whole strings
	/// for callers to split.
	/// </summary>
	private string[] dataArray = new string[]{ @"70000|5001<5002<5003<5004<5005<5006<5007<5008<5009<5010<5011<5012<5013<5014<5015<5016<5017<5018<5019<5020|难度I|1|-1|-1|50002<61|324|0.4|0.7|2|4|jinzhanIcon", @"70000|5101<5102<5103<5104<5105<5106<5107<5108<5109<5110<5111<5112<5113<5114<5115<5116<5117<5118<5119<5120|难度II|2|1<1<3|2<1009<0|50002<71|380|0.4|0.7|2|4|jinzhanIcon", @"70000|5201<5202<5203<5204<5205<5206<5207<5208<5209<5210<5211<5212<5213<5214<5215<5216<5217<5218<5219<5220|难度III|3|1<2<3|2<1019<0|50002<81|432|0.4|0.7|2|4|jinzhanIcon", @"70000|5301<5302<5303<5304<5305<5306<5307<5308<5309<5310<5311<5312<5313<5314<5315<5316<5317<5318<5319<5320|难度IV|4|1<3<3|2<1029<0|50002<100|530|0.4|0.7|2|4|jinzhanIcon", @"70000|5401<5402<5403<5404<5405<5406<5407<5408<5409<5410<5411<5412<5413<5414<5415<5416<5417<5418<5419<5420|难度V|5|1<4<3|2<1039<0|50002<121|645|0.4|0.7|2|4|jinzhanIcon", @"71000|6001<6002<6003<6004<6005<6006<6007<6008<6009<6010<6011<6012<6013<6014<6015<6016<6017<6018<6019<6020|难度I|1|-1|-1|50003<61|324|0.4|0.7|2|4|yuanchengIcon", @"71000|6101<6102<6103<6104<6105<6106<6107<6108<6109<6110<6111<6112<6113<6114<6115<6116<6117<6118<6119<6120|难度II|2|1<1<3|2<1009<0|50003<71|380|0.4|0.7|2|4|yuanchengIcon", @"71000|6201<6202<6203<6204<6205<6206<6207<6208<6209<6210<6211<6212<6213<6214<6215<6216<6217<6218<6219<6220|难度III|3|1<2<3|2<1019<0|50003<81|432|0.4|0.7|2|4|yuanchengIcon", @"71000|6301<6302<6303<6304<6305<6306<6307<6308<6309<6310<6311<6312<6313<6314<6315<6316<6317<6318<6319<6320|难度IV|4|1<3<3|2<1029<0|50003<100|530|0.4|0.7|2|4|yuanchengIcon", @"71000|6401<6402<6403<6404<6405<6406<6407<6408<6409<6410<6411<6412<6413<6414<6415<6416<6417<6418<6419<6420|难度V|5|1<4<3|2<1039<0|50003<121|645|0.4|0.7|2|4|yuanchengIcon", @"72000|7001<7002<7003<7004<7005<7006<7007<7008<7009<7010<7011<7012<7013<7014<7015<7016<7017<7018<7019<7020|难度I|1|-1|-1|50004<61|324|0.4|0.7|2|4|fangyuIcon", @"72000|7101<7102<7103<7104<7105<7106<7107<7108<7109<7110<7111<7112<7113<7114<7115<7116<7117<7118<7119<7120|难度II|2|1<1<3|2<1009<0|50004<71|380|0.4|0.7|2|4|fangyuIcon", @"72000|7201<7202<7203<7204<7205<7206<7207<7208<7209<7210<7211<7212<7213<7214<7215<7216<7217<7218<7219<7220|难度III|3|1<2<3|2<1019<0|50004<81|432|0.4|0.7|2|4|fangyuIcon", @"72000|7301<7302<7303<7304<7305<7306<7307<7308<7309<7310<7311<7312<7313<7314<7315<7316<7317<7318<7319<7320|难度IV|4|1<3<3|2<1029<0|50004<100|530|0.4|0.7|2|4|fangyuIcon", @"72000|7401<7402<7403<7404<7405<7406<7407<7408<7409<7410<7411<7412<7413<7414<7415<7416<7417<7418<7419<7420|难度V|5|1<4<3|2<1039<0|50004<121|645|0.4|0.7|2|4|fangyuIcon" };
	private List<string> keyNameArray;
	private Dictionary< int,Dictionary<int,string[]> > csvData;

	/// <summary>
	/// Splits every row on '|' and files it under csvData[levelType][difficultId].
	/// </summary>
	private ActivityConfig(){
		
		keyNameArray = new List<string> ( keyNameArrayStr.Split ( '|' ) );
		
		int datalen = dataArray.Length;	//数据步长
		
		csvData = new Dictionary<int, Dictionary<int,string[]>> ();
		// Starts at 0, so the first row always opens a new bucket.
		int id = 0;
		
		for (int i=0; i< datalen; i++) {
			
			string[] row = dataArray[i].Split ('|');
			
			// A new bucket is opened only when levelType differs from the previous row's. A type
			// that reappears after another type gets a fresh empty dictionary, which drops its
			// earlier rows.
			if( id != int.Parse( row[0] ) ){
				id = int.Parse( row[0] );
			
				csvData[id] = new Dictionary<int,string[]> ();
			}
			
			// A repeated difficultId within one levelType makes Add throw. Example:
			// csvData[71000][3] is the row whose stuffReward is "50003<81".
			csvData[id].Add( int.Parse( row[3] ),row );
		}
		
	}
	
	
	/// <summary>
	/// The volatile field plus the lock let Instance() skip locking once the object exists.
	/// </summary>
	private static volatile ActivityConfig instanceCsvDataManager = null;
	private static readonly System.Object lockHelper = new System.Object();
	
	public static ActivityConfig Instance(){
		
		if(instanceCsvDataManager == null){
			
			lock(lockHelper){
				
				// A second check inside the lock stops two threads that both saw null from each
				// building an instance.
				if(instanceCsvDataManager == null){
					
					instanceCsvDataManager = new ActivityConfig();
					
				}
				
			}
			
		}
		
		return instanceCsvDataManager;
		
	}
	
	
	
	public override void print(){
		return ;
	}
	
	public override string[] getKeyArray(){
		return keyNameArray.ToArray();
	}
	
	public override string[][] getDataArray(){
		return null;
	}
	
	public override int num(){
		return 0;
	}

	public override int keynum(){
		return keyNameArray.Count;
	}
	
	
	public int getTypeNum(string key){
		
		for(int i=0;i < keynum(); i++){
			if(keyNameArray[i] == key){
				return i;
			}
		}
		
		return -1;
	}
	
	
	public override string getKeyFromData(string value){
		return string.Empty;
	}
	
	/// <summary>
	/// Returns "-1" and logs for an unknown key. For a known key it returns an empty string for
	/// every row, so int.Parse in getInt(row, key) throws FormatException.
	/// </summary>
	public override string get(int row, string keyName){
		int keyIndex = getTypeNum( keyName );
		if(keyIndex == -1){
			Debug.Log( keyName + "   " + row + "  error" );
			return "-1";
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Example: get(72000, 4, "goldReward") resolves the key to index 7, finds the IV row of type
	/// 72000 and returns "530".
	/// </summary>
	public string get(int id, int lv, string keyName){
		
		int keyIndex = getTypeNum( keyName );
		// An unknown column logs and returns "-1", which the int and float wrappers parse as -1.
		if(keyIndex == -1){
			Debug.Log( keyName + "   " + id + "  error" );
			return "-1";
		}
		
		// A missing levelType or difficultId returns an empty string. Callers of getInt or
		// getFloat must make sure both exist, because parsing an empty string throws.
		if( !csvData.ContainsKey(id) ){
			return string.Empty;
		}
		if( !csvData[id].ContainsKey(lv) ){
			return string.Empty;
		}
		return csvData[id][lv][keyIndex];

	}
	
	public override int getInt(int row, string keyName){
		string val = get ( row, keyName );
		
		return int.Parse( val );
	}
	
	public int getInt(int id, int lv, string keyName){
		string val = get ( id, lv, keyName );
		
		return int.Parse( val );
	}
	
	
	public override float getFloat(int row, string keyName){
		string val = get ( row, keyName );
		
		return float.Parse( val, System.Globalization.CultureInfo.InvariantCulture );
	}

	public float getFloat(int id, int lv, string keyName){
		string val = get ( id, lv, keyName );
		
		// Invariant culture makes "0.4" parse with a dot as the separator on any device locale.
		return float.Parse( val, System.Globalization.CultureInfo.InvariantCulture );
	}
	
	
	
	/// <summary>
	/// Returns the stored inner dictionary keyed by difficultId, not a copy, or null for an unknown
	/// levelType.
	/// </summary>
	public Dictionary<int, string[]> getDataArray(int id){
		if( !csvData.ContainsKey(id) ){
			return null;
		}
		return csvData [id];
	}
}
