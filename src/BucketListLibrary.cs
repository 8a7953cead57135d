/*
 * Asset holding the ordered list of quest definitions for the bucket list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BucketListLibrary", menuName = "BucketListLibrary", order = 51)]
public class BucketListLibrary : ScriptableObject
{        
    public List<QuestData> bucketList;

}
