/*
 * Derives from AsyncCompletedEventArgs, so Error, Cancelled and UserState come from the base
 * constructor. Result is not set there and stays null until assigned.
 */
namespace DataBaseLite 
{
		using System;

		using Server.Sql.Object;

		public class SelectPlayerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs 
		{
			public SqlDictionaryPlayer Result { get; set; }

			public SelectPlayerCompletedEventArgs(Exception error, bool cancelled, object userState)
				: base(error, cancelled, userState) 
			{

			}
		}
}
