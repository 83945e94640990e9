/*
 * Checks that Home.Edit and Home.Delete take effect only when their transaction commits. It also
 * checks that deleting a person a letter points to fails at commit with a DeleteException naming
 * the linked table.
 */
using Contact.Interface;
using Contact.NHiber;
using Xunit;

namespace Tests.DataLayer
{
	[Collection("ContactsDb")]
	public class EditDeleteTests : Db
	{
		/// <summary>
		/// Index 0 is the added person because Db gives every test a freshly created schema.
		/// </summary>
		ILegalPerson AddPerson(string name)
		{
			ITransaction t = home.StartTransaction();
			ILegalPerson lp = home.AddLegalPerson(t);
			lp.Name = name;
			t.Commit();
			return (ILegalPerson)home.Contragents[0];
		}

		[Fact]
		public void EditIsKeptOnCommitAndDroppedOnRollback()
		{
			ILegalPerson lp = AddPerson("Старое");
			// The name changes on the object outside any transaction, so only Edit followed by
			// Commit stores it.
			lp.Name = "Новое";
			ITransaction t = home.StartTransaction();
			home.Edit(lp, t);
			t.Rollback();
			Assert.Equal("Старое|", ContragentTests.Names(home.Contragents));

			t = home.StartTransaction();
			home.Edit(lp, t);
			t.Commit();
			Assert.Equal("Новое|", ContragentTests.Names(home.Contragents));
		}

		[Fact]
		public void DeleteIsKeptOnCommitAndDroppedOnRollback()
		{
			ILegalPerson lp = AddPerson("Удаляемое");
			ITransaction t = home.StartTransaction();
			home.Delete(lp, t);
			t.Rollback();
			Assert.Single(home.Contragents);

			t = home.StartTransaction();
			home.Delete(lp, t);
			t.Commit();
			Assert.Empty(home.Contragents);
		}

		[Fact]
		public void DeletingAPersonThatLettersNameRaisesDeleteException()
		{
			ITransaction t = home.StartTransaction();
			home.AddLetter(t).To = home.AddNaturalPerson(t);
			t.Commit();

			t = home.StartTransaction();
			home.Delete((IDeleteable)home.Contragents[0], t);
			// The failure surfaces at Commit, not at Delete; rolling back afterwards leaves the
			// person in the list.
			DeleteException e = Assert.Throws<DeleteException>(() => t.Commit());
			t.Rollback();
			Assert.Equal("Letter", e.description.LinkedTable);
			Assert.Contains("'Письма'", e.Message);
			Assert.Single(home.Contragents);
		}
	}
}
