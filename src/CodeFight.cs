/*
 * Runs once at Start, printing a constant and then the LinkedList that owns the third node.
 */
using System.Collections.Generic;
using UnityEngine;

public class CodeFight : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

        int[,] matrix = { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } };
        int[,] result = new int[3, 3];

        print(18);

        LinkedList<int> list = new LinkedList<int>();
        LinkedListNode<int> node1 = list.AddLast(1);
        LinkedListNode<int> node2 = list.AddLast(2);
        LinkedListNode<int> node3 = list.AddLast(3);

        // The node's List property returns the list the node was added to, which is the `list`
        // built above.
        print(node3.List);
    }
}
