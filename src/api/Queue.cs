using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace api
{
    /// <summary>
    /// 先进先出
    /// </summary>
    public class Queue<T> where T : class
    {
        //中心管理
        private List<T> queue;

        /// <summary>
        /// Backed by a list whose front is index 0.
        /// </summary>
        public Queue()
        {
            queue = new List<T>();
        }

        /// <summary>
        /// 获取队列中元素的个数
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return queue.Count; }
        }

        /// <summary>
        /// 在队列中添加元素
        /// </summary>
        /// <param name="t">T.</param>
        public void Enqueue(T t)
        {
            queue.Add(t);
        }

        /// <summary>
        /// 出队
        /// </summary>
        /// <returns>The pop.</returns>
        public T Dequeue()
        {
            // Each dequeue shifts every remaining item down by one, so its cost grows with the
            // length of the queue.
            if (queue.Count > 0)
            {
                T t = queue[0];
                queue.RemoveAt(0);
                return t;
            }
            // An empty queue returns null. A null that was enqueued reads the same way.
            return null;
        }

        public T Peek()
        {
            if (queue.Count > 0)
            {
                return queue[0];
            }
            return null;
        }

        /// <summary>
        /// Contains the specified t.
        /// </summary>
        /// <param name="t">T.</param>
        public bool Contains(T t)
        {
            return queue.Contains(t);
        }

        public bool Remove(T t)
        {
            return queue.Remove(t);
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            queue.Clear();
        }
    }
}
