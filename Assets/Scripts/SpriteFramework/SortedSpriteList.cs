/*
 * Keeps SpriteData in a binary tree ordered by Order, where Previous holds smaller orders and Next
 * holds equal or larger ones. Sprites are removed from the root, from the smallest end or from the
 * largest end. Push takes a node from a recycled pool, or allocates a new one, and inserts it
 * through DistributeNode. Every removal goes through ReturnNode, which splices the tree and gives
 * the node back to the pool.
 */
using System;

public sealed class SortedSpriteList
{
	/// <summary>
	/// SetRoot clears Parent, so the root is the one node without a parent.
	/// </summary>
	public sealed class SortedSpriteNode
	{
		public SpriteData Sprite;
		public SortedSpriteList.SortedSpriteNode Parent;
		public SortedSpriteList.SortedSpriteNode Next;
		public SortedSpriteList.SortedSpriteNode Previous;
		public void Reset()
		{
			this.Sprite = null;
			this.Parent = null;
			this.Next = null;
			this.Previous = null;
		}
		/// <summary>
		/// Repoints whichever child link refers to oldNode, checking Next first, and re-parents
		/// newNode. If neither link matches, nothing changes.
		/// </summary>
		public void ChangeNode(SortedSpriteList.SortedSpriteNode oldNode, SortedSpriteList.SortedSpriteNode newNode)
		{
			if (this.Next == oldNode)
			{
				this.Next = newNode;
				if (newNode != null)
				{
					newNode.Parent = this;
				}
			}
			else
			{
				if (this.Previous == oldNode)
				{
					this.Previous = newNode;
					if (newNode != null)
					{
						newNode.Parent = this;
					}
				}
			}
		}
	}
	/// <summary>
	/// An array-backed stack of spare nodes; nextUsedIndex always trails nextFreeIndex by one.
	/// </summary>
	public sealed class SortedSpriteNodeStack
	{
		private int nextUsedIndex;
		private int nextFreeIndex;
		private int bufferSize;
		private SortedSpriteList.SortedSpriteNode[] itemBuffer;
		public int Count
		{
			get
			{
				return this.nextFreeIndex;
			}
		}
		public SortedSpriteNodeStack()
		{
			this.nextUsedIndex = -1;
			this.nextFreeIndex = 0;
			this.bufferSize = 10;
			this.itemBuffer = new SortedSpriteList.SortedSpriteNode[10];
		}
		public void Push(SortedSpriteList.SortedSpriteNode newItem)
		{
			// Grows by 10 slots when full; for example, the 11th push enlarges the array to 20 and
			// copies the first 10.
			if (this.nextFreeIndex == this.bufferSize)
			{
				this.ExpandBuffer(10);
			}
			this.itemBuffer[this.nextFreeIndex] = newItem;
			this.nextFreeIndex++;
			this.nextUsedIndex++;
		}
		public SortedSpriteList.SortedSpriteNode Pop()
		{
			// There is no empty check here; GetNewNode pops only when Count is above zero.
			SortedSpriteList.SortedSpriteNode result = this.itemBuffer[this.nextUsedIndex];
			this.nextUsedIndex--;
			this.nextFreeIndex--;
			return result;
		}
		private void ExpandBuffer(int expandSize)
		{
			this.bufferSize += expandSize;
			SortedSpriteList.SortedSpriteNode[] oldBuffer = this.itemBuffer;
			this.itemBuffer = new SortedSpriteList.SortedSpriteNode[this.bufferSize];
			oldBuffer.CopyTo(this.itemBuffer, 0);
		}
	}
	/// <summary>
	/// Counts the nodes in the tree, not the pooled ones.
	/// </summary>
	private int count;
	private SortedSpriteList.SortedSpriteNode root;
	private SortedSpriteList.SortedSpriteNodeStack freeNodeStack = new SortedSpriteList.SortedSpriteNodeStack();
	public int Count
	{
		get
		{
			return this.count;
		}
	}
	private void SetRoot(SortedSpriteList.SortedSpriteNode n)
	{
		this.root = n;
		if (n != null)
		{
			n.Parent = null;
		}
	}
	public bool HasSprites
	{
		get
		{
			return this.root != null;
		}
	}
	private SortedSpriteList.SortedSpriteNode GetNewNode()
	{
		// The count rises whether the node is recycled or new, and ReleaseNode lowers it again.
		this.count++;
		if (this.freeNodeStack.Count <= 0)
		{
			return new SortedSpriteList.SortedSpriteNode();
		}
		return this.freeNodeStack.Pop();
	}
	private void ReleaseNode(SortedSpriteList.SortedSpriteNode n)
	{
		// Reset drops all links, so a pooled node keeps no references to the tree or to its
		// sprite.
		n.Reset();
		this.freeNodeStack.Push(n);
		this.count--;
	}
	/// <summary>
	/// Removes the root's sprite, which need not have the smallest or largest Order.
	/// </summary>
	public SpriteData Get()
	{
		if (this.root == null)
		{
			throw new InvalidOperationException("There are no sprites in this list!");
		}
		return this.ReturnNode(this.root);
	}
	public SpriteData GetFirst()
	{
		if (this.root == null)
		{
			throw new InvalidOperationException("There are no sprites in this list!");
		}
		SortedSpriteList.SortedSpriteNode sortedSpriteNode = this.root;
		// Following Previous links reaches the smallest Order.
		while (sortedSpriteNode.Previous != null)
		{
			sortedSpriteNode = sortedSpriteNode.Previous;
		}
		return this.ReturnNode(sortedSpriteNode);
	}
	public SpriteData GetLast()
	{
		if (this.root == null)
		{
			throw new InvalidOperationException("There are no sprites in this list!");
		}
		SortedSpriteList.SortedSpriteNode sortedSpriteNode = this.root;
		while (sortedSpriteNode.Next != null)
		{
			sortedSpriteNode = sortedSpriteNode.Next;
		}
		return this.ReturnNode(sortedSpriteNode);
	}
	public void Push(SpriteData sd)
	{
		SortedSpriteList.SortedSpriteNode newNode = this.GetNewNode();
		newNode.Sprite = sd;
		this.DistributeNode(newNode);
	}
	/// <summary>
	/// Unlinks the node and returns its sprite. If the node has a Previous subtree, that subtree
	/// takes its place and the Next subtree is reinserted whole by DistributeNode. Otherwise the
	/// Next subtree, or nothing, takes its place directly.
	/// </summary>
	private SpriteData ReturnNode(SortedSpriteList.SortedSpriteNode node)
	{
		SpriteData sprite = node.Sprite;
		if (node.Parent != null)
		{
			if (node.Previous != null)
			{
				node.Parent.ChangeNode(node, node.Previous);
				this.DistributeNode(node.Next);
			}
			else
			{
				if (node.Next != null)
				{
					node.Parent.ChangeNode(node, node.Next);
				}
				else
				{
					node.Parent.ChangeNode(node, null);
				}
			}
		}
		else
		{
			if (node.Previous != null)
			{
				this.SetRoot(node.Previous);
				this.DistributeNode(node.Next);
			}
			else
			{
				if (node.Next != null)
				{
					this.SetRoot(node.Next);
				}
				else
				{
					this.SetRoot(null);
				}
			}
		}
		// The sprite was read before release, because ReleaseNode clears it.
		this.ReleaseNode(node);
		return sprite;
	}
	/// <summary>
	/// Walks down from the root, going to Previous when the current Order is larger and to Next
	/// otherwise, and hangs the node, along with any children it has, on the first empty link. For
	/// example, with root 5, pushing 3 lands at root.Previous and pushing 5 lands at root.Next,
	/// after the existing 5.
	/// </summary>
	private void DistributeNode(SortedSpriteList.SortedSpriteNode node)
	{
		if (node == null)
		{
			return;
		}
		// In an empty tree the node becomes the root.
		if (this.root == null)
		{
			this.SetRoot(node);
			return;
		}
		SortedSpriteList.SortedSpriteNode current = this.root;
		while (true)
		{
			if (current.Sprite.Order > node.Sprite.Order)
			{
				if (current.Previous == null)
				{
					current.Previous = node;
					node.Parent = current;
					return;
				}
				current = current.Previous;
			}
			else
			{
				if (current.Next == null)
				{
					current.Next = node;
					node.Parent = current;
					return;
				}
				current = current.Next;
			}
		}
	}
}
