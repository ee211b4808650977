/*
 * Pages through this object's children four at a time, showing one page and hiding the rest, and
 * hides the Up and Down arrows on the first and last pages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

public class VideosCatListPaginate : MonoBehaviour
{
    public GameObject Up;
    public GameObject Down;
    public List<GameObject> Videos = new List<GameObject>();
    private int LastActiveItem;
    private int LastItem;
    private int indexItem;
    public int Count = 4;

    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform child in transform)
        {
            Videos.Add(child.gameObject);
        }

        // The first page is always up to four items, whatever Count holds.
        for (int i = indexItem; i < 4 && i < Videos.Count; i++)
        {
            Videos[i].SetActive(true);
            LastActiveItem = i;
        }

        indexItem = LastActiveItem + 1;
        LastItem = Videos.Count;
    }

    public void nextPage()
    {
        if (indexItem < LastItem)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }

            for (int i = indexItem; i < indexItem + Count; i++)
            {
                if (i < LastItem)
                {
                    Videos[i].SetActive(true);
                    LastActiveItem = i;
                }
            }

            indexItem = LastActiveItem + 1;
        }
    }

    public void prevPage()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }

        // Update sets Count to the number of items on the last page, or 4 elsewhere, so this steps
        // back over the current page plus four. With 10 items, the last page shows 8 and 9, so
        // indexItem 10 and Count 2 give items 4 to 7; then indexItem 8 and Count 4 give items 0 to
        // 3.
        int min = indexItem - Count - 4;
        for (int i = min; i < indexItem - Count; i++)
        {
            if (i < indexItem)
            {
                Videos[i].SetActive(true);
                LastActiveItem = i;
            }
        }
        indexItem = LastActiveItem + 1;
    }

    void Update()
    {
        if(Videos[0].activeSelf)
        {
            Up.SetActive(false);
        }
        else
        {
            Up.SetActive(true);
        }

        // Reading Videos[0] and Videos[LastItem - 1] needs at least one child.
        if(Videos[LastItem - 1].activeSelf)
        {
            Down.SetActive(false);
            Count = 0;
            foreach (Transform child in transform)
            {
                if(child.gameObject.active)
                {
                    Count++;
                }
            }
        }
        else
        {
            Down.SetActive(true);
            Count = 4;
        }
    }
}
