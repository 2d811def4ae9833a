/*
 * Plain data holder for one shop item: ids, image names, text price, charisma, body part.
 */
using UnityEngine;

public class ItemMetaData{
    
	public string ID;
	public string name;
	public string price;
	public int charisma;
	public string iconImg;
	public string equipImg_w;
	public string equipImg_m;
	public string equipImg_m2;
	public string bodyPart;
}
