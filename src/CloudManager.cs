/*
 * Moves pooled background clouds across an area. Spawn takes a cloud from the pool and gives it a
 * random position inside the min and max bounds, a random speed from 0.05 to 0.1 and a random
 * sprite. Update moves each used cloud left each frame. A cloud that passes minX wraps to maxX
 * with a new speed and sprite, and keeps its height.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudManager : ObjectPool<Cloud>
{
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    public List<Sprite> spriteList;
    public void SetMinMaxX(float min, float max)
    {
        minX = min;
        maxX = max;
    }

    public void Spawn()
    {
        var cloud = Get();
        var pos = cloud.transform.localPosition;
        pos.x = Random.Range(minX, maxX);
        pos.y = Random.Range(minY, maxY);
        cloud.transform.localPosition = pos;
        cloud.SetSpeed(Random.Range(0.05f, 0.1f));
        // The integer Range excludes its upper bound, so the index runs from 0 to Count - 1.
        cloud.SetSprite(spriteList[Random.Range(0, spriteList.Count)]);
        cloud.gameObject.SetActive(true);
    }

    public void Update()
    {
        for (int i = 0; i < m_usedList.Count; i++)
        {
            var cloud = m_usedList[i];
            var pos = cloud.transform.localPosition;
            // Speed is in local units per second, scaled by the frame time.
            pos.x -= cloud.speed * Time.deltaTime;
            if (pos.x < minX)
            {
                // Only x wraps; y stays where Spawn put it.
                pos.x = maxX;
                cloud.SetSpeed(Random.Range(0.05f, 0.1f));
                cloud.SetSprite(spriteList[Random.Range(0, spriteList.Count)]);
            }
            cloud.transform.localPosition = pos;

        }
    }
}
