/*
 * Last-in, first-out stack over a List with the top at the list's end, so Push and Pop never shift
 * elements. Pop and Peek return null on an empty stack instead of throwing, which the class
 * constraint makes possible. A pushed null therefore looks the same as an empty stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace api
{
    /// <summary>
    /// 后进先出
    /// </summary>
    public class Stack<T> where T : class
    {
        //中心管理
        private List<T> stack;

        public Stack()
        {
            stack = new List<T>();
        }

        /// <summary>
        /// 获取堆栈中元素的计数
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return stack.Count; }
        }

        /// <summary>
        /// 像栈中添加元素
        /// </summary>
        /// <param name="t">T.</param>
        public void Push(T t)
        {
            stack.Add(t);
        }

        /// <summary>
        /// 弹出栈
        /// </summary>
        /// <returns>The pop.</returns>
        public T Pop()
        {
            if (stack.Count > 0)
            {
                // For example, with three items the top sits at index 2, which is removed and
                // returned.
                int index = stack.Count - 1;
                T t = stack[index];

                stack.RemoveAt(index);
                return t;
            }
            return null;
        }

        public T Peek()
        {
            if (stack.Count > 0)
            {
                return stack[stack.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Contains the specified t.
        /// </summary>
        /// <param name="t">T.</param>
        public bool Contains(T t)
        {
            return stack.Contains(t);
        }

        public bool Remove(T t)
        {
            // Removes the first match counting from the bottom, not the top, using default
            // equality.
            return stack.Remove(t);
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            stack.Clear();
        }

    }
}
