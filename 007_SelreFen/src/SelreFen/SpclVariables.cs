/*
 * Serializable labelled value with unit and Min and Max bounds, which nothing here enforces.
 */
using System;
using System.Xml.Serialization;

namespace SelreFen
{
	[Serializable()]
	public class SpclVariables
	{
		public string Label;
		public string Unit;
		public double Min;
		public double Max;
		public double Value;
	}
}
