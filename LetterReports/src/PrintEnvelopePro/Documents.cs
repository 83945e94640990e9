/*
 * Registers three postal register form ids, all mapped to PostRegisterElement, with the element
 * factory and starts generation for one of them. Generate repeats the registration first, then has
 * the document factory build a document from the id and context, and runs a GenerationController
 * over it. PostRegisterElement expects that context to be a Documents.PostRegister.
 */
using Contact.Interface;

using GALRIRIX.Common;
using GALRIRIX.ReportLib;


namespace PrintEnvelopePro
{
	// ============================
	// Перечень всех зарегестрированых документов
	//
	public sealed class Documents
	{
		public const string REGISTER_F1 = "PostRegister_f1";
		public const string REGISTER_F2 = "PostRegister_f2";
		public const string REGISTER_F3 = "PostRegister_f3";

		private Documents()
		{
			Init();
		}

		public void Init()
		{
			ElementFactory.TheInstance.Register(REGISTER_F1, typeof(PostRegisterReports.PostRegisterElement));
			ElementFactory.TheInstance.Register(REGISTER_F2, typeof(PostRegisterReports.PostRegisterElement));
			ElementFactory.TheInstance.Register(REGISTER_F3, typeof(PostRegisterReports.PostRegisterElement));
		}

		/// <summary>
		/// Creating the static instance runs Init the first time the class is used.
		/// </summary>
		public  static readonly Documents TheInstance = new Documents();

		// =======================================
		// Объект описывающий этот документ
		// 
		public class PostRegister
		{
			public IPostRegister register;
			public IHome home;

			public PostRegister(IPostRegister register, IHome home)
			{
				this.register = register;
				this.home = home;
			}

		}

		public static void Generate(string id, object context)
		{
			TheInstance.Init();
			IDocument document = DocumentFactory.TheInstance.Produce(id, context);
			GenerationController contr = new GenerationController(document, false);
			contr.Generate();
		}


	}

}
