/*
 * Holds an embedded table with one row per item id, read by row index and column name. Instance()
 * creates the single object under double-checked locking, and the constructor splits each row into
 * cells. Column lookup uses the list's IndexOf, and typed reads parse the text with int or
 * invariant-culture float parsing.
 */
using UnityEngine;
using System.Collections.Generic ;




public class StuffExchange : csvDataParent {
	
	
	private const  string keyNameArrayStr = "id|ratio|icon|attackIcon|int";
	/// <summary>
	/// Example: get(1, "ratio") returns "0.3775", and getFloat turns it into 0.3775f.
	/// </summary>
	private string[] dataArray = new string[]{ "50001|0.0943|icon_jinbi|-1|金币", "50002|0.3775|icon_jinzhan|icon_jinzhan1|材料1", "50003|0.3775|icon_yuancheng|icon_yuancheng1|材料2", "50004|0.3775|icon_rou|icon_rou1|材料3" };

	private List<string> keyNameArray;
	private string[][] csvData;

	private StuffExchange(){

		keyNameArray = new List<string> ( keyNameArrayStr.Split ( '|' ) );

		int datalen = dataArray.Length;	//数据步长

		csvData = new string[datalen][];
		for (int i=0; i< datalen; i++) {

			csvData[i] = dataArray[i].Split ('|');
		}

	}


	private static volatile StuffExchange instanceCsvDataManager = null;
	private static readonly System.Object lockHelper = new System.Object();

	public static StuffExchange Instance(){

		if(instanceCsvDataManager == null){

			lock(lockHelper){

				if(instanceCsvDataManager == null){

					instanceCsvDataManager = new StuffExchange();

				}

			}

		}

		return instanceCsvDataManager;

	}



	public override void print(){

		int datalen = csvData.Length;
		int keylen = csvData[0].Length;

		for(int i=0 ; i <datalen ; i++){

			string line = i + "row: ";

			for( int h=0;h <keylen ;h++){
				line += csvData[i][h] + " ";
			}

			Debug.Log(line);
		}		

	}

	public override string[] getKeyArray(){
		return keyNameArray.ToArray();
	}

	public override string[][] getDataArray(){
		return csvData;
	}

	public override int num(){
		return csvData.Length;	
	}

	public override int keynum(){
		return keyNameArray.Count;
	}


	private int getTypeNum(string key){
		
		// IndexOf returns -1 for a missing name, the same result the loop versions in the other
		// tables give.
		return keyNameArray.IndexOf(key);
	}


	/// <summary>
	/// Returns on the first match. "0.3775" appears in three rows, and the match in row 1 gives
	/// "ratio".
	/// </summary>
	public override string getKeyFromData(string value){

		int datalen = csvData.Length;	//数据步长
		int keylen = csvData[0].Length;

		for(int i=0 ; i <datalen ; i++){
			for( int h=0;h <keylen ;h++){
				if( csvData[i][h].Equals(value)){
					return keyNameArray[h];
				}
			}

		}
		return string.Empty;
	}

	public override string get(int row, string keyName){
		int keyIndex = getTypeNum( keyName );
		if(keyIndex == -1){
			Debug.Log( keyName + "   " + row + "  error" );
			return "-1";
		}

		// Throws IndexOutOfRangeException for a row outside 0 to 3.
		return csvData[row][keyIndex];
	}

	

	public override int getInt(int row, string keyName){
		string val = get ( row, keyName );

		return int.Parse( val );
	}

	


	public override float getFloat(int row, string keyName){
		string val = get ( row, keyName );

		return float.Parse( val, System.Globalization.CultureInfo.InvariantCulture );
	}


}
