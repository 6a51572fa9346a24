/*
 * Defines what every embedded config table provides: column names, raw rows, row and column
 * counts, a reverse lookup from cell value to column name, and text, int and float reads by row
 * and column name.
 */
using UnityEngine;

public abstract class csvDataParent {

	public abstract void print();

	public abstract string[] getKeyArray();

	public abstract string[][] getDataArray();

	public abstract int num();

	public abstract int keynum();

	public abstract string getKeyFromData(string value);

	public abstract string get(int row, string keyName);

	public abstract int getInt(int row, string keyName);

	public abstract float getFloat(int row, string keyName);
}
