/*
 * Keeps only the newest Size items: each Enqueue drops the oldest overflow, and ContainsAll asks
 * whether a full queue matches one value.
 */
using System.Collections.Generic;

public class FixedSizeQueue<T> {
  public readonly Queue<T> queue = new Queue<T>();

  public FixedSizeQueue(int size) { Size = size; }

  public int Size { private set; get; }

  public void Enqueue(T obj) {
    queue.Enqueue(obj);
    lock (this) {
      while (queue.Count > Size) { queue.Dequeue(); }
    }
  }

  public bool ContainsAll(T obj) {
    if (queue.Count < Size) {
      return false;
    }
    foreach (T element in queue) {
      // Matching is by hash code alone, so any item with the same hash counts as equal.
      if (element.GetHashCode() != obj.GetHashCode()) {
        return false;
      }
    }
    return true;
  }
}
