/*
 * Checks how a BLLList follows deletions of its items. Removals reported through a transaction are
 * undone on rollback, deferred removals wait for commit, and each change raises ListChanged with
 * the affected index. A minimal transaction keeps the lists that registered with it and passes
 * Commit and Rollback on to them. The last test covers FilterList, which reports added and removed
 * named filters by key.
 */
using System.Collections;
using System.ComponentModel;
using GALRIRIX.BLL;
using GALRIRIX.BLL.DB;
using GALRIRIX.BLL.Interface;
using GALRIRIX.Filters.Interface;
using Xunit;

namespace Tests.Filters
{
	public class BLLListTests
	{
		/// <summary>
		/// A minimal wrapper whose only own property, Name, lets the tests read the list order as a
		/// string.
		/// </summary>
		public class Letter : BaseWrapper
		{
			public string Name { get; set; }
		}

		// Транзакция программы: на подтверждении и откате передает события зарегистрированным спискам
		class Transaction : ITransaction, ITransactionForCollectionLists
		{
			public ArrayList Lists = new ArrayList();
			/// <summary>
			/// Duplicates are skipped, so each list gets one commit or rollback call even after
			/// several deletions.
			/// </summary>
			public void RegisterList(BLLList list) { if (!Lists.Contains(list)) Lists.Add(list); }
			public void Commit() { foreach (BLLList l in Lists) l.CommitEvents(); }
			public void Rollback() { foreach (BLLList l in Lists) l.RollbackEvents(); }
		}

		/// <summary>
		/// Concatenates the names in list order, so a list of A, B and C reads as ABC.
		/// </summary>
		static string Names(IList list)
		{
			string s = "";
			foreach (Letter l in list)
				s += l.Name;
			return s;
		}

		[Fact]
		public void RemovalsAreUndoneOnRollbackAndKeptOnCommit()
		{
			Letter a = new Letter { Name = "A" }, b = new Letter { Name = "B" }, c = new Letter { Name = "C" };
			BLLList list = (BLLList)Base.PrepareList(typeof(Letter), false, new Letter[] { a, b, c });
			string events = "";
			list.ListChanged += delegate(object s, ListChangedEventArgs e) { events += e.ListChangedType + "" + e.NewIndex + " "; };
			Transaction t = new Transaction();
			a.NotifyDelete(t);
			c.NotifyDelete(t);
			Assert.Equal("B", Names(list));
			t.Rollback();
			Assert.Equal("ABC", Names(list));
			// Deleting A at 0 leaves B and C, so C is then at index 1; rollback re-adds in
			// reverse, C at 1 and then A at 0, which restores the original order.
			Assert.Equal("ItemDeleted0 ItemDeleted1 ItemAdded1 ItemAdded0 ", events);
			Assert.Equal("Name", ((ITypedList)list).GetItemProperties(null)[0].Name);

			// удаление при подтверждении: до Commit письма остаются в списке
			list.DoDeleteOnCommit(true);
			// From here removals wait for the commit, both the one tied to the transaction and the
			// one reported without it.
			b.NotifyDelete(t);
			a.NotifyDelete();
			Assert.Equal("ABC", Names(list));
			t.Commit();
			Assert.Equal("C", Names(list));
		}

		[Fact]
		public void AddsAreReportedAndARepeatedRemovalIsSkippedOnCommit()
		{
			Letter a = new Letter { Name = "A" }, b = new Letter { Name = "B" };
			BLLList list = new BLLList(typeof(Letter), true);
			string events = "";
			list.ListChanged += delegate(object s, ListChangedEventArgs e) { events += e.ListChangedType + "" + e.NewIndex + " "; };
			list.Add(a);
			list.Add(b);
			a.NotifyDelete();
			// The second report for the same letter is skipped: the commit raises one ItemDeleted
			// at index 0, not two.
			a.NotifyDelete();
			list.CommitEvents();
			Assert.Equal("B", Names(list));
			Assert.Equal("ItemAdded0 ItemAdded1 ItemDeleted0 ", events);
		}

		[Fact]
		public void FilterListReportsAddedAndRemovedFilters()
		{
			FilterList list = new FilterList();
			string events = "";
			list.ListChanged += delegate(object s, FilterListEventArgs e) { events += e.FilterListTypeEvent + ":" + e.Key + " "; };
			NamedCustomDBFilter all = new NamedCustomDBFilter(FilterSpecs.F, "Все");
			list.Add("all", all);
			list.Add("mine", new NamedCustomDBFilter(FilterSpecs.F, "Мой"));
			list.Remove("mine");
			Assert.Equal("Add:all Add:mine Del:mine ", events);
			Assert.Same(all, list["all"]);
			Assert.True(list.Contains("all") && !list.Contains("mine"));
		}
	}
}
