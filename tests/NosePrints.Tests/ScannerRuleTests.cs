/*
 * Checks, smell by smell, the values each scanner records for one chosen class or method of the
 * shared sample scan. One test instead builds the flow graph of the local Judge method and checks
 * the expression text that LongMethodScanner writes for it.
 */
using System;
using System.Collections;
using CILFlow;
using Mono.Cecil;
using NosePrintsScanner;
using NosePrintsScanner.SmellScanners;
using Xunit;

namespace NosePrints.Tests
{
	/// <summary>
	/// Each scanner's rule on the sample assembly, read back as the viewer reads it.
	/// </summary>
	public class ScannerRuleTests
	{
		[Fact]
		public void DataClassCountsFieldsMethodsAndTheMethodsTakingTheClass()
		{
			DataClassSmell customer = (DataClassSmell)Sample.Load("DataClass")["SmellSample.Customer"];
			Assert.Equal(3, customer.Variables);
			Assert.Equal(1, customer.Methods);
			// Assert.Equal compares the ArrayLists element by element, so the order the scanner
			// records is part of each rule checked here.
			Assert.Equal(new ArrayList { "Print", "Shout" }, customer.ExtractableMethods);
		}

		[Fact]
		public void MiddleManSplitsDelegatingFromWorkingMethodsAndListsClients()
		{
			MiddleManSmell broker = (MiddleManSmell)Sample.Load("MiddleMan")["SmellSample.Broker"];
			Assert.Equal(new ArrayList { "Forward()" }, broker.EmptyFeatures);
			Assert.Equal(new ArrayList { "Own()" }, broker.WorkingFeatures);
			Assert.Equal(new ArrayList { "SmellSample.Client" }, broker.Clients);
		}

		[Fact]
		public void PrimitiveCountsAStringParameterPassedToCalls()
		{
			PrimitiveObessionSmell text = (PrimitiveObessionSmell)Sample.Load("Primitive")["text.String"];
			Assert.Equal(2, text.Locations);
			Assert.Equal(1, text.OperationCounts["ToUpper"]);
			Assert.Equal(1, text.OperationCounts["Trim"]);
			Assert.Equal(2, text.Klasses["SmellSample.Billing"]);
		}

		[Fact]
		public void LongParameterListSpansTheOverloads()
		{
			// The key has no parameter list, so both Paint overloads share one entry. Their counts
			// of 3 and 4 give the minimum, the maximum and the Parameters list.
			LongParameterListSmell paint = (LongParameterListSmell)Sample.Load("LongParameterList")["SmellSample.Painter.Paint"];
			Assert.Equal(3, paint.MinParameters);
			Assert.Equal(4, paint.MaxParameters);
			Assert.Equal(new ArrayList { 3, 4 }, paint.Parameters);
		}

		[Fact]
		public void LargeClassCountsVariablesAndInstructionsPerMethod()
		{
			LargeClassSmell child = (LargeClassSmell)Sample.Load("LargeClass")["SmellSample.Child"];
			Assert.Equal(1, child.Variables);
			// Open 3, Find 6, Size 6, Count 7 and the constructor 4 instructions.
			Assert.Equal(new ArrayList { 3, 6, 6, 7, 4 }, child.MethodCounts);
		}

		[Fact]
		public void RefusedBequestLabelsThrowNullZeroAndReal()
		{
			RefusedBequestSmell child = (RefusedBequestSmell)Sample.Load("RefusedBequest")["SmellSample.Child"];
			Assert.Equal("Base", child.Parent);
			// There is one label per override, in method order. "R" marks the override whose body
			// is neither a throw nor a null or zero return.
			Assert.Equal(new ArrayList { "throw", "null", "0", "R" }, child.Overrides);
		}

		[Fact]
		public void FeatureEnvySeparatesOwnMembersFromForeignOnes()
		{
			// The key is Cecil's full method name, holding the return type, the declaring type and
			// the parameter types.
			FeatureEnvySmell print = (FeatureEnvySmell)Sample.Load("FeatureEnvy")["System.Int32 SmellSample.Billing::Print(SmellSample.Customer)"];
			Assert.Equal(new ArrayList { "m_rate" }, print.Family);
			Assert.Equal(new ArrayList { "Name", "City" }, print.Foreign["SmellSample.Customer"]);
			// FeatureAffinity holds 2, the same as the two Customer members listed as foreign.
			Assert.Equal(new ArrayList { 2 }, print.FeatureAffinity);
		}

		[Fact]
		public void LongMethodCountsStatementsAndMarksBlockEnds()
		{
			LongMethodSmell deep = (LongMethodSmell)Sample.Load("LongMethod")["System.String SmellSample.Walker::Deep()"];
			Assert.Equal(4, deep.Length);
			Assert.Equal(2, deep.MarkIndices.Count);
			// MarkIndices is checked as a set: its count and membership, not its order.
			Assert.True(deep.MarkIndices.Contains(7) && deep.MarkIndices.Contains(9));
		}

		[Fact]
		public void LongMethodGraphWritesOperandsAndArgumentsInSourceOrder()
		{
			MethodDefinition md = null;
			foreach (TypeDefinition type in AssemblyDefinition.ReadAssembly(typeof(ScannerRuleTests).Assembly.Location).MainModule.Types)
				foreach (MethodDefinition m in type.Methods)
					if (m.Name == "Judge") md = m;
			// Judge is found by name among all types of this test assembly, and its blocks come
			// from the CILFlow block constructor.
			string dot = new LongMethodScanner().FlowToDot(md, CILMethodBlockConstructor.ConstructFlow(md));
			// The Max call is written with its arguments, the constant kept as its opcode
			// ldc.i4.1. The type test appears as is typeof(System.String), followed by cgt.un and
			// ldnull.
			Assert.Contains("Max(a,ldc.i4.1) cgt a ceq o is typeof(System.String) cgt.un ldnull;", dot);
		}

		/// <summary>
		/// One statement that mixes a call, a constant, comparisons and a type test, read only as
		/// IL by the test above.
		/// </summary>
		private static bool Judge(object o, int a)
		{
			return Math.Max(a, 1) > a == o is string;
		}

		[Fact]
		public void DataClumpsReportsOnlyParameterListsTakenTwice()
		{
			Hashtable clumps = Sample.Load("DataClumps");
			// Assert.Single fails unless exactly one clump is reported. Frequency 2 pairs with the
			// two classes, each taking r, g and b.
			DataClumpsSmell rgb = (DataClumpsSmell)Assert.Single(clumps.Values);
			Assert.Equal("Int32 r, Int32 g, Int32 b", rgb.Clumps);
			Assert.Equal(2, rgb.Frequency);
			Assert.Equal(new ArrayList { "SmellSample.Painter", "SmellSample.Billing" }, rgb.Klasses);
		}

		[Fact]
		public void MessageChainWritesTheChainInSourceOrder()
		{
			MessageChainSmell chain = (MessageChainSmell)Assert.Single(Sample.Load("MessageChain").Values);
			Assert.Equal("this.m_node.Next.Child.Text", chain.Chain);
			// Length 5 counts every link of the chain: this, m_node, Next, Child and Text.
			Assert.Equal(5, chain.Length);
			Assert.Equal(1, chain.Frequency);
		}
	}
}
