/*
 * Declares an exception type whose only constructor sets no message or data.
 */
using System;
	 
namespace Controller {

	public class CardCostException : Exception {
		public CardCostException() {
			
		}
	} 
}
