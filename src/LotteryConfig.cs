/*
 * Holds an embedded prize table and picks one row at random, weighted by its probability column.
 * Instance() creates the single object under double-checked locking, and the constructor splits
 * each row into cells. getRandIndex draws a number below the summed weights and finds the row
 * whose cumulative range contains it. The other members give generic read access by row index and
 * column name.
 */
using UnityEngine;
using System.Collections.Generic ;

public class LotteryConfig : csvDataParent {
	
	private const  string keyNameArrayStr = "id|name|icon|leftAngle|rightAngle|probability|rewardId|count|xishu";
	private string[] dataArray = new string[]{ "1|炸弹|UI_Icon_Apple|0|-43|0.035|40000|1|0.1", "2|材料1|icon_jinzhan|-46|-88|0.195|50002|2|0.8", "3|体力1|icon_tili|-92|-133|0.1|55001|3|0.6", "4|冰冻炸弹|UI_Icon_Apple_bing|-137|-178|0.075|40001|1|0.1", "5|材料2|icon_yuancheng|177|137|0.195|50003|2|0.8", "6|钻石|icon_13|133|92|0.01|50000|20|0.56", "7|金币|icon_jinbi|90|47|0.195|50001|9|0.57", "8|材料3|icon_rou|44|2|0.195|50004|2|0.8" };
	private List<string> keyNameArray;
	private string[][] csvLotteryData;

	private LotteryConfig(){
		
		keyNameArray = new List<string> ( keyNameArrayStr.Split ( '|' ) );
		
		int datalen = dataArray.Length;	//数据步长
		
		csvLotteryData = new string[datalen][];
		for (int i=0; i< datalen; i++) {
			
			csvLotteryData[i] = dataArray[i].Split ('|');
		}
		
	}
	
	
	private static volatile LotteryConfig instanceCsvLotteryDataManager = null;
	private static readonly System.Object lockHelper = new System.Object();
	/// <summary>
	/// One generator shared by every draw from this class.
	/// </summary>
	private static System.Random random = new System.Random();
	
	public static LotteryConfig Instance(){
		
		if(instanceCsvLotteryDataManager == null){
			
			lock(lockHelper){
				
				if(instanceCsvLotteryDataManager == null){
					
					instanceCsvLotteryDataManager = new LotteryConfig();
					
				}
				
			}
			
		}
		
		return instanceCsvLotteryDataManager;
		
	}
	
	
	
	public override void print(){
		
		int datalen = csvLotteryData.Length;
		// print and getKeyFromData take the column count from row 0, so they need at least one
		// row.
		int keylen = csvLotteryData[0].Length;
		
		for(int i=0 ; i <datalen ; i++){
			
			string line = i + "row: ";
			
			for( int h=0;h <keylen ;h++){
				line += csvLotteryData[i][h] + " ";
			}
			
			Debug.Log(line);
		}		
		
	}
	
	public override string[] getKeyArray(){
		return keyNameArray.ToArray();
	}
	
	public override string[][] getDataArray(){
		return csvLotteryData;
	}
	
	public override int num(){
		return csvLotteryData.Length;	
	}

	public override int keynum(){
		return keyNameArray.Count;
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
	/// Scans row by row and returns the column name of the first cell equal to value. For example,
	/// "50003" gives "rewardId".
	/// </summary>
	public override string getKeyFromData(string value){
		
		int datalen = csvLotteryData.Length;	//数据步长
		int keylen = csvLotteryData[0].Length;
		
		for(int i=0 ; i <datalen ; i++){
			for( int h=0;h <keylen ;h++){
				if( csvLotteryData[i][h].Equals(value)){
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

		return csvLotteryData[row][keyIndex];
	}
	
	public override int getInt(int row, string keyName){
		string val = get ( row, keyName );
		
		return int.Parse( val );
	}

	public override float getFloat(int row, string keyName){
		string val = get ( row, keyName );
		
		return float.Parse( val, System.Globalization.CultureInfo.InvariantCulture );
	}
	
	
	/// <summary>
	/// Sums the probability column over all rows; the shown weights add to about 1.0.
	/// </summary>
	private float arraySum(){
		return takeSum(csvLotteryData.Length, getTypeNum("probability"));
	}
	
	/// <summary>
	/// Adds the first index rows of column keyIndex, so takeSum(0, k) is 0 and takeSum(i + 1, k) -
	/// takeSum(i, k) is row i's weight.
	/// </summary>
	private float takeSum(int index, int keyIndex){
		float sum = 0;
		for(int i = 0; i < index; i++){
			sum += float.Parse(csvLotteryData[i][keyIndex], System.Globalization.CultureInfo.InvariantCulture);
		}
		return sum;
	}
	
	public int getRandIndex(){
		int index = 0;
		
		// Scaling by 1000 and truncating lets Random.Next draw in steps of 0.001. Its upper bound
		// is exclusive, so randNum falls in [0, sum/1000).
		int sum = (int)(arraySum() * 1000); 
		float randNum = random.Next(0, sum)/1000f;		//[0 -- ]
		
		int typeNum = getTypeNum("probability");
		// Example: randNum 0.3 misses row 0 [0, 0.035) and row 1 [0.035, 0.23), then lands in row
		// 2 [0.23, 0.33), so index is 2. If no range matches, index stays 0.
		for(int i = 0; i < csvLotteryData.Length; i++){
			float startNum = takeSum(i, typeNum);
			float endNum = takeSum(i + 1, typeNum);
			if(randNum >= startNum && randNum < endNum){
				index = i;
				break;
			}
		}
		
		return index;
	}
}
