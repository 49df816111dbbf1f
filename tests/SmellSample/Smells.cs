using System;

namespace SmellSample
{
	// DataClass and LargeClass: three fields and a constructor; Billing takes it twice.
	public class Customer
	{
		public string Name;
		public string Street;
		public string City;
	}

	// DataClumps: two methods take "Int32 r, Int32 g, Int32 b"; LongParameterList: Paint has
	// overloads of 3 and 4 parameters.
	public class Painter
	{
		public int Paint(int r, int g, int b) { return r + g + b; }
		public int Paint(int r, int g, int b, int a) { return r + g + b + a; }
	}

	public class Billing
	{
		private int m_rate;

		public int Mix(int r, int g, int b) { return r * g * b; }

		// FeatureEnvy: one own field, two fields of Customer. Primitive: text goes to two calls.
		public int Print(Customer c) { return m_rate + c.Name.Length + c.City.Length; }

		public string Shout(Customer c, string text) { return text.ToUpper() + text.Trim(); }
	}

	// MiddleMan: Forward only calls into Target; Own works on its own field.
	public class Broker
	{
		private int m_count;

		public void Forward() { Target.Run(); }

		public int Own() { return m_count + 1; }
	}

	public class Target
	{
		public static void Run() { }
	}

	public class Client
	{
		public void Use() { new Broker().Forward(); }
	}

	// RefusedBequest: the four overrides are throw, null, 0 and R in that order.
	public class Base
	{
		public virtual void Open() { }
		public virtual object Find() { return new object(); }
		public virtual int Size() { return 1; }
		public virtual int Count() { return 2; }
	}

	public class Child : Base
	{
		private int m_count;

		public override void Open() { throw new NotSupportedException(); }
		public override object Find() { return null; }
		public override int Size() { return 0; }
		public override int Count() { return m_count; }
	}

	// MessageChain: this.m_node.Next.Child.Text; LongMethod: Deep holds four statements in two blocks
	// that end at instructions 7 and 9.
	public class Node
	{
		public Node Next;
		public Node Child;
		public string Text;
	}

	public class Walker
	{
		private Node m_node;

		public string Deep() { return m_node.Next.Child.Text; }
	}
}
