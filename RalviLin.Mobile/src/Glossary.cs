/*
 * Static settings choose a SQLite database, table and language, and each query first fills empty
 * settings with defaults through Initialize. Load reads the whole table into a shared cache, while
 * GetValue runs its own query for a single id and builds a question and answer from columns named
 * by the language. Display shows that pair in a dialog.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Util;
using Android.App;
using Android.Database;
using Mono.Data.Sqlite;
using System.Data.Common;

namespace RalviLin.Mobile{
	public class Glossary{
		public static string Language{get;set;}
		public static string Database{get;set;}
		public static string Table{get;set;}
		static Entries glossary;
		public static Entries GlossaryElements{
			get{
				if(glossary==null) glossary = new Entries();
				return glossary;
			}
			set{
				glossary = value;
			}
		}
		
		public static Entries Load(){
			Initialize();
			glossary = new Entries();
			// Load replaces the cached set, so GlossaryElements holds an empty set until Load has
			// run.
			glossary.LoadQuerySQLite(Glossary.Database,"select * from "+Glossary.Table+"; ");
			System.Console.WriteLine("Glossary count: "+glossary.Count);
			return glossary;
		}
		
		public static void Display(Android.Content.Context context, string key){
			GlossaryElement elem = Glossary.GetValue(key);
			Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder (context);
			dialog.SetTitle (elem.Question);
			dialog.SetMessage (elem.Answer);
			dialog.SetCancelable(false);
			// With cancel turned off, only this button closes the dialog.
			dialog.SetPositiveButton(Translations.GetValue("T003","Ok"),(_,e)=>{});
			dialog.Show();
		}
		
		public static GlossaryElement GetValue(string key){
			Initialize();
			GlossaryElement element = new GlossaryElement();
			Entries elements = new Entries();
			// Doubling single quotes keeps an apostrophe in the key inside the quoted SQL literal,
			// and a null key becomes empty.
			string safeKey = (key ?? "").Replace("'", "''");
			elements.LoadQuerySQLite(Glossary.Database,"select * from "+Glossary.Table+" where id='"+safeKey+"'; ");
			if(elements.Count>0){
				// With Language "en", the question comes from column "q_en" and the answer from
				// "a_en".
				element.Question = elements[0].GetStringValue("q_"+Glossary.Language);
				element.Answer = elements[0].GetStringValue("a_"+Glossary.Language);
				return element;
			}else return new GlossaryElement(){Question = "Undefined: "+key, Answer="Glossary element undefined"};
		}
		
		/// <summary>
		/// Table falls back to "glossary" and Language to "en" only when they are null or empty.
		/// </summary>
		static void Initialize(){
			if(string.IsNullOrEmpty(Database)) Database = "";
			if(string.IsNullOrEmpty(Table)) Table = "glossary";
			if(string.IsNullOrEmpty(Language)) Language = "en";
		}
	}
}
