/*
 * Holds character data in a static registry keyed by id. Each CharStatic registers itself in
 * Awake, keeping the first entry per id unless that entry is null or destroyed, then hides its
 * GameObject in OnEnable. MakeList must be called after registration to fill list in id order;
 * IndexOf searches that list and returns -1 when the id is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CharStatic : MonoBehaviour
{
	public static Dictionary<string, CharStatic> dict;
    public static List<CharStatic> list;

    // 인스펙터 반영
    public string id;
    public string charName;
    public string charDesc;
    public GameObject playablePrefab;
    public GameObject showcasePrefab;
    public GameObject uiShowcasePrefab;
    public GameObject headPrefab;

    public DCCost hireCost;

    // 자동처리
	void Awake()
	{
		if (dict == null)
		{
			dict = new Dictionary<string, CharStatic>();
		}
        if (list == null)
        {
            list = new List<CharStatic>();
        }

		if (!dict.ContainsKey(id))
		{
			dict.Add(id, this);
		}
		else if (dict[id] == null)
		{
			dict[id] = this;
		}
	}

    //Awake -> OnEnable 순서
	void OnEnable()
	{
        gameObject.SetActive(false);
	}

    // static으로 관리하다보니 리스트 순서 정리는 동시에 list 객체를 생성 콜해줘야..
    public static void MakeList()
    {
        list =
            dict.OrderBy(kp => kp.Key)
                .Select(kp => kp.Value)
                .ToList();
    }

    public static int IndexOf(string id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }
}
