/*
 * Draws dotted lines from pooled point objects. Each Draw places points along one segment, red at
 * the start and green at the end, and adds them to the active list. Clear returns every active
 * point to the pool, deactivated and white again. Several Draw calls can stack before a Clear, and
 * rays counts them.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class PointLineRenderer : MonoBehaviour
{
    public GameObject pointPrefab;
    public Queue<GameObject> pointsPool;
    public float rangeBetweenPoints = 40;
    public List<GameObject> points = new List<GameObject>();
    public int rays { get; private set; }
    // Use this for initialization
    void Start()
    {
        rays = 0;
        pointsPool = new Queue<GameObject>();
    }

    public void Draw(Vector3 from, Vector3 to, float distance)
    {
        // Spacing is reset on each call because the previous call may have widened it.
        rangeBetweenPoints = 40;
        from = new Vector3(from.x, from.y, transform.position.z);
        to = new Vector3(to.x, to.y, transform.position.z);
        rays++;
        Vector3 direction = (to - from).normalized;
        // The count comes from the distance argument, while the widening uses the actual from-to
        // distance. E.g. distance 100 over a 100-unit segment: count 2, remainder 20, spacing 40 +
        // 20/2 = 50, so points land at 0, 50 and 100.
        int count = (int) (distance/rangeBetweenPoints);
        // Below 40 units count is 0 and a single point is placed, which is colored red and then
        // green.
        if (count != 0)
            rangeBetweenPoints += Vector3.Distance(from, to)%rangeBetweenPoints/count;
        for (int i = 0; i <= count; i++)
        {
            GameObject freePoint = GetFreePointObject();
            freePoint.transform.position = from + direction*i*rangeBetweenPoints;
            if (i == 0)
                freePoint.GetComponent<tk2dSprite>().color = Color.red;
            if (i == count)
                freePoint.GetComponent<tk2dSprite>().color = Color.green;
        }
        
    }

    GameObject GetFreePointObject()
    {
        // A new point is instantiated when the pool is missing or empty; otherwise a pooled one is
        // reused.
        if (pointsPool != null && pointsPool.Count == 0 || pointsPool == null)
        {
            // если нету свободного, создадим
            GameObject freePoint = (GameObject)Instantiate(pointPrefab);
            freePoint.transform.parent = transform;
            points.Add(freePoint);
            return freePoint;
        }
        else
        {
            // берём свободный объект из пула
            GameObject freePoint = pointsPool.Dequeue();
            freePoint.SetActive(true);
            freePoint.transform.parent = transform;
            points.Add(freePoint);
            return freePoint;
        }
    }

    public void Clear()
    {
        ToPool();
    }

    private void ToPool()
    {
        rays = 0;
        foreach (var point in points)
        {
            point.SetActive(false);
            point.GetComponent<tk2dSprite>().color = Color.white;
            pointsPool.Enqueue(point);
        }
        points.Clear();
    }
}
