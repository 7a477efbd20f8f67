/*
 * Converts an integer from 1 to 3999 into a Roman numeral string.
 */
using UnityEngine;

/// <summary>
/// 阿拉伯数字转罗马数字
/// 罗马数字的符号以及他们代表的数值：I（1）、V（5）、X（10）、L（50）、C（100）、D（500）、M（1000）
/// </summary>
public class ArabitToRoman  {

	public ArabitToRoman()
	{
	}

	/// <summary>
	/// 数字转换成罗马文，只支持到3999
	/// </summary>
	/// <returns>罗马文</returns>
	/// <param name="aNumber">数字</param>
	static public string Exchange(int aNumber)
	{
		if (aNumber < 1 || aNumber >3999)
		{
			return "-1";
		}
		// Greedy subtraction over values that include the subtractive pairs; 1994 takes M, CM, XC,
		// IV to give MCMXCIV.
		int[] arabic = new int[]{1000,900,500,400,100,90,50,40,10,9,5,4,1};
		string[] roman = new string[]{"M","CM","D","CD","C","XC","L","XL","X","IX","V","IV","I"};  
		string tempRoman = string.Empty;
		
		for (int i=0;i<arabic.Length;i++)    
		{    
			for (;aNumber>=arabic[i];aNumber-=arabic[i])    
			{    
				tempRoman+=roman[i];    
			}    
		}
		return tempRoman;
	}
}
