/*
 * Holds a one-row table of stamina settings, read by column name. Instance() creates the single
 * object under double-checked locking, and the constructor splits the row into cells. The key-only
 * get, getInt and getFloat always read row 0. The row-based overrides index any row, which here
 * can only be 0.
 */
using UnityEngine;

public class StaminaConfig : csvDataParent {
	
	private const  string keyNameArrayStr = "max|recover|buyCount|lotteryTime|staminaCount";
	/// <summary>
	/// A single row, so row 0 is the only valid index for every read.
	/// </summary>
	private string[] dataArray = new string[]{ "60|6|5|20|30" };
	private string[] keyNameArray;
	private string[][] csvData;

	private StaminaConfig(){
		
		keyNameArray = keyNameArrayStr.Split ( '|' );
		
		int datalen = dataArray.Length;	//数据步长
		
		csvData = new string[datalen][];
		for (int i=0; i< datalen; i++) {
			
			csvData[i] = dataArray[i].Split ('|');
		}
		
	}
	
	
	private static volatile StaminaConfig instanceCsvDataManager = null;
	private static readonly System.Object lockHelper = new System.Object();
	
	public static StaminaConfig Instance(){
		
		if(instanceCsvDataManager == null){
			
			lock(lockHelper){
				
				if(instanceCsvDataManager == null){
					
					instanceCsvDataManager = new StaminaConfig();
					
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
		// Returns the stored array itself, so a caller that writes to it changes this object's
		// column names.
		return keyNameArray;
	}
	
	public override string[][] getDataArray(){
		return csvData;
	}
	
	public override int num(){
		return csvData.Length;	
	}

	public override int keynum(){
		return keyNameArray.Length;
	}
	
	
	private int getTypeNum(string name){
		
		for(int i=0;i < keynum(); i++){
			if( keyNameArray[i] == name){
				return i;
			}
		}
		
		return -1;
	}
	
	
	/// <summary>
	/// Example: "6" matches the second cell, so this returns "recover".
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

		// A row other than 0 throws IndexOutOfRangeException.
		return csvData[row][keyIndex];
	}
	
	/// <summary>
	/// Unlike get(int, string), an unknown key here returns "-1" without logging.
	/// </summary>
	public string get(string keyName){
		int keyIndex = getTypeNum( keyName );
		if (keyIndex == -1) {
			return "-1";		
		}
		return csvData[0][keyIndex];
	}
	
	public override int getInt(int row, string keyName){
		string val = get ( row, keyName );
		
		return int.Parse( val );
	}
	
	/// <summary>
	/// Goes through get(0, key), so an unknown key logs and parses as -1.
	/// </summary>
	public int getInt(string keyName){
		string val = get ( 0, keyName );
		
		return int.Parse( val );
	}


	public override float getFloat(int row, string keyName){
		string val = get ( row, keyName );
		
		return float.Parse( val, System.Globalization.CultureInfo.InvariantCulture );
	}

		/// <summary>
		/// Example: getFloat("lotteryTime") reads "20" and returns 20.
		/// </summary>
		public float getFloat(string keyName){
		string val = get ( 0, keyName );
		
		return float.Parse( val, System.Globalization.CultureInfo.InvariantCulture );
	}
	
}
