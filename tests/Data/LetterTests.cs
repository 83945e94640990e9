/*
 * Checks a letter's life-cycle dates and links after reopening the database, and the list of
 * letters to pack. It also checks how distributions and post registers push publication and
 * dispatch dates onto their letters. The dispatch and confirm calls set dates; the matching
 * Un-calls bring back DateTime.MinValue, which the assertions treat as no date. Find and CountWith
 * search the full Letters list by number or by one chosen date.
 */
using System;
using System.Collections;
using Contact.Interface;
using Xunit;

namespace Tests.DataLayer
{
	[Collection("ContactsDb")]
	public class LetterTests : Db
	{
		/// <summary>
		/// Life-cycle marks are offsets from this fixed day.
		/// </summary>
		static readonly DateTime D = new DateTime(2021, 3, 4);

		/// <summary>
		/// Returns null when no letter has the number, so a missing letter shows up as a
		/// NullReferenceException where the result is used.
		/// </summary>
		static ILetter Find(IList letters, string number)
		{
			foreach (ILetter l in letters) if (l.Number == number) return l;
			return null;
		}

		/// <summary>
		/// The date selector lets one helper count letters by publication or by dispatch date.
		/// </summary>
		static int CountWith(IList letters, Func<ILetter, DateTime> date, DateTime value)
		{
			int n = 0;
			foreach (ILetter l in letters) if (date(l) == value) n++;
			return n;
		}

		[Fact]
		public void LifeCycleMarksAreKeptAfterReopening()
		{
			// The time provider must be set before letters are added, since creation dates come
			// from it.
			home.TimeProvider = new TestTimeProvider();
			ITransaction t = home.StartTransaction();
			ILegalPerson from = home.AddLegalPerson(t);
			from.Name = "Отправитель";
			INaturalPerson to = home.AddNaturalPerson(t);
			to.LastName = "Иванов";
			home.AddLetter(t).Number = "1";
			ILetter l = home.AddLetter(t);
			l.Number = "2"; l.From = from; l.To = to; l.NameTo = "Иванову"; l.NeedNotification = true; l.Address.ZipCode = "420000";
			// Each mark gets a different day, D to D+4, so the array comparison below would show
			// two swapped dates.
			l.SetPublicated(D); l.SetPrinted(D.AddDays(1)); l.Dispatch(D.AddDays(2)); l.Confirm(D.AddDays(3)); l.Canceled(D.AddDays(4));
			t.Commit();
			// After Reopen, everything is read through a new Home, so the checks see stored
			// values.
			Reopen();

			// дата создания - от поставщика времени: 03.02.1976, затем каждый раз на день позже
			Assert.Equal(new DateTime(1976, 2, 3), Find(home.Letters, "1").DateCreated);
			l = Find(home.Letters, "2");
			// Letter 2 was created second and gets the next day, 04.02.1976.
			Assert.Equal(new DateTime(1976, 2, 4), l.DateCreated);
			Assert.Equal(new DateTime[] { D, D.AddDays(1), D.AddDays(2), D.AddDays(3), D.AddDays(4) },
				new DateTime[] { l.DatePublication, l.DatePrinted, l.DateDispatched, l.DateConfirmation, l.DateCanceled });
			// Setting a cancel date also sets DeliveryIsCanceled.
			Assert.True(l.DeliveryIsCanceled);
			Assert.True(l.NeedNotification);
			Assert.Equal("Отправитель", ((ILegalPerson)l.From).Name);
			Assert.Equal("Иванов", ((INaturalPerson)l.To).LastName);
			Assert.Equal("420000", l.Address.ZipCode);

			t = home.StartTransaction();
			// All five marks are cleared on the object, and Edit inside the transaction is what
			// stores them.
			l.SetUnPublicated(); l.SetUnPrinted(); l.SetUnDispatched(); l.UnConfirm(); l.UnCanceled();
			home.Edit(l, t);
			t.Commit();

			l = Find(home.Letters, "2");
			Assert.Equal(new DateTime[] { DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue },
				new DateTime[] { l.DatePublication, l.DatePrinted, l.DateDispatched, l.DateConfirmation, l.DateCanceled });
			Assert.False(l.DeliveryIsCanceled);
		}

		[Fact]
		public void LettersToPackAreInNoRegisterAndNotCanceled()
		{
			// Of three letters only the first is neither in a register nor canceled, so it alone
			// is to be packed.
			ITransaction t = home.StartTransaction();
			IPostRegister r = home.AddPostRegister(t);
			home.AddLetter(t).Number = "1";
			home.AddLetter(t).PostRegister = r;
			home.AddLetter(t).Canceled(D);
			t.Commit();

			Assert.Equal("1", ((ILetter)Assert.Single(home.LettersToPack)).Number);
		}

		[Fact]
		public void DistributionPublishesItsLetters()
		{
			ITransaction t = home.StartTransaction();
			IDistribution d = home.AddDistribution(t);
			d.Name = "Поздравления";
			d.Sender = home.AddLegalPerson(t);
			d.Envelope = home.AddEnvelope(t);
			home.AddLetter(t).Distribution = d;
			home.AddLetter(t).Distribution = d;
			// The third letter has no distribution, which shows that publishing reaches only the
			// distribution's letters.
			home.AddLetter(t);
			t.Commit();

			d = (IDistribution)Assert.Single(home.Distributions);
			Assert.Equal(2, d.Letters.Count);
			Assert.NotNull(d.Sender);
			Assert.NotNull(d.Envelope);
			t = home.StartTransaction();
			d.SetPublicated(D);
			home.Edit(d, t);
			t.Commit();
			Assert.Equal(D, ((IDistribution)home.Distributions[0]).DatePublication);
			// Publishing the distribution gave both of its letters the same date.
			Assert.Equal(2, CountWith(home.Letters, l => l.DatePublication, D));

			d = (IDistribution)home.Distributions[0];
			t = home.StartTransaction();
			d.SetUnPublicated();
			home.Edit(d, t);
			t.Commit();
			Assert.Equal(DateTime.MinValue, ((IDistribution)home.Distributions[0]).DatePublication);
			// Three letters lack a date: the two unpublished with the distribution and the one
			// never in it.
			Assert.Equal(3, CountWith(home.Letters, l => l.DatePublication, DateTime.MinValue));
		}

		[Fact]
		public void PostRegisterDispatchesItsLetters()
		{
			ITransaction t = home.StartTransaction();
			IPostRegister r = home.AddPostRegister(t);
			r.NumberRegister = "7";
			home.AddLetter(t).PostRegister = r;
			home.AddLetter(t).PostRegister = r;
			// A letter outside the register shows that dispatch reaches only the register's
			// letters.
			home.AddLetter(t);
			t.Commit();

			r = (IPostRegister)Assert.Single(home.PostRegisters);
			Assert.Equal(2, r.Letters.Count);
			t = home.StartTransaction();
			r.Dispatch(D);
			home.Edit(r, t);
			t.Commit();
			Assert.Equal(D, ((IPostRegister)home.PostRegisters[0]).DateDispatched);
			Assert.Equal(2, CountWith(home.Letters, l => l.DateDispatched, D));

			r = (IPostRegister)home.PostRegisters[0];
			t = home.StartTransaction();
			r.SetUnDispatched();
			home.Edit(r, t);
			t.Commit();
			Assert.Equal(DateTime.MinValue, ((IPostRegister)home.PostRegisters[0]).DateDispatched);
			// Undispatching clears the two register letters, and the third never had a date,
			// giving three.
			Assert.Equal(3, CountWith(home.Letters, l => l.DateDispatched, DateTime.MinValue));
		}
	}
}
