/*
 * TaskProperty and TaskPropertyChoice carry a task's named setting over the service contract: the
 * list of choices it offers and which choice type is selected. A choice can be built directly,
 * copied, or read from an XML element, and Serialize writes one back out. The XML reader accepts
 * either a ValueType or a ChoiceType element, while Serialize always writes ChoiceType, so saved
 * data reads back through the second branch. Copying a TaskProperty copies each choice object, but
 * each copy still refers to the same AdditionalData object as the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Collections;
using System.Globalization;

namespace PowerTriggersWcf
{
	[DataContract(Namespace = "http://PWTWcf")]
	public class TaskProperty
	{
		private TaskProperty()
		{

		}

		//This constructor takes all of the choices and selects the first one
		internal TaskProperty(TaskPropertyNames name, TaskPropertyChoice[] choices)
		{
			Name = name;
			Choices = choices;
			// If choices is empty, FirstOrDefault gives the enum's zero value instead of throwing,
			// so the property selects a choice that may not be in the list.
			SelectedChoice = choices.Select( choice => choice.ChoiceType).FirstOrDefault();
		}

		internal TaskProperty(TaskPropertyNames name, TaskPropertyChoice[] choices, TaskPropertyChoiceTypes selectedChoice)
		{
			Name = name;
			Choices = choices;
			SelectedChoice = selectedChoice;
		}

		internal TaskProperty(TaskProperty property)
		{
			Name = property.Name;
			// The choices are copied one by one so that changes to the copy's choice list do not
			// reach the original's choice objects.
			Choices = property.GetChoicesClone();
			SelectedChoice = property.SelectedChoice;
		}

		[DataMember]
		public TaskPropertyNames Name { get; private set; }

		[DataMember]
		public TaskPropertyChoice[] Choices { get; private set; }

		[DataMember]
		public TaskPropertyChoiceTypes SelectedChoice { get; set; }


		private TaskPropertyChoice[] GetChoicesClone()
		{
			List<TaskPropertyChoice> retVal = new List<TaskPropertyChoice>(Choices.Length);
			foreach (TaskPropertyChoice choice in Choices)
			{
				retVal.Add(new TaskPropertyChoice(choice));
			}
			return retVal.ToArray();
		}
	}

	[DataContract(Namespace = "http://PWTWcf")]
	[KnownType(typeof(string[]))]
	public class TaskPropertyChoice
	{
		private TaskPropertyChoice()
		{

		}

		internal TaskPropertyChoice(XElement xElement, TaskPropertyChoice[] defaultPropertyChoices )
		{
			//use ValueType first, then ChoiceType for backwards compatability with version 2.5 and before table structure
			XElement ChoiceTypeElement = xElement.Descendants("ValueType").FirstOrDefault() ?? xElement.Descendants("ChoiceType").FirstOrDefault();
			XElement DisplayTextElement = xElement.Descendants("DisplayText").FirstOrDefault(); //1:0-1 (required. generated text may indicate invalid taskpropertychoicetype entered)
			XElement AdditionalDataTypeElement = xElement.Descendants("AdditionalDataType").FirstOrDefault(); //1:1 (required, generated default none)
			XElement AdditionalDataElement = xElement.Descendants("AdditionalData").FirstOrDefault(); // 1 or 0

			// convert from xml to enum types
			TaskPropertyChoiceTypes choiceType = (TaskPropertyChoiceTypes)Enum.Parse(typeof(TaskPropertyChoiceTypes), ChoiceTypeElement.Value, true);

			// Set the Display text
			TaskPropertyChoice defaultChoice = defaultPropertyChoices
				.Where(ch => ch.ChoiceType == choiceType)
				.FirstOrDefault();
			// A missing or empty DisplayText falls back to the default choice with the same choice
			// type; if there is none, the enum name itself is shown.
			string displayText;
			if (DisplayTextElement == null || String.IsNullOrEmpty(DisplayTextElement.Value))
				displayText = defaultChoice == null ? choiceType.ToString() : defaultChoice.DisplayText;
			else
				displayText = DisplayTextElement.Value;

			// convert to enum
			TaskPropertyAdditionalDataTypes additionalDataType = (TaskPropertyAdditionalDataTypes)Enum.Parse(typeof(TaskPropertyAdditionalDataTypes), AdditionalDataTypeElement.Value, true);

			//write out properties
			ChoiceType = choiceType;
			// Both Enum.Parse calls above ignore case and throw if the element is missing or the
			// text names no member, which also aborts construction.
			DisplayText = displayText;
			AdditionalDataType = additionalDataType;

			//no additional data needed
			if (additionalDataType == TaskPropertyAdditionalDataTypes.None || AdditionalDataElement == null)
			{
				// A non-None data type with no AdditionalData element still ends up with null
				// here, not with an empty value.
				AdditionalData = null;
				return;
			}

			//additional data element exists
			Type t = Type.GetType(AdditionalDataElement.Attribute("Type") == null ? "System.String" : AdditionalDataElement.Attribute("Type").Value);

			//array
			if (AdditionalDataElement.Attribute("ElementType") != null)
			{
				// For arrays the ElementType attribute decides both how each item is converted and
				// the array type; for example ElementType System.Int32 with Element texts "3" and
				// "5" yields an int[] of {3, 5}, and the Type attribute read above goes unused.
				Type elementType = Type.GetType(AdditionalDataElement.Attribute("ElementType").Value);
				ArrayList elements = new ArrayList();
				// Elements are taken in document order; the Index attribute written by Serialize
				// is not read.
				foreach (XElement element in AdditionalDataElement.Descendants("Element"))
				{
					elements.Add(Convert.ChangeType(element.Value, elementType, CultureInfo.InvariantCulture));
				}
				AdditionalData = elements.ToArray(elementType);
			}
			// single item
			else
			{
				// With no Type attribute the type defaults to System.String, so the raw element
				// text is kept as is.
				AdditionalData = Convert.ChangeType(AdditionalDataElement.Value, t, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Without explicit text, the enum member name serves as the display text.
		/// </summary>
		internal TaskPropertyChoice(TaskPropertyChoiceTypes choiceType)
			: this(choiceType, choiceType.ToString())
		{

		}

		internal TaskPropertyChoice(TaskPropertyChoiceTypes choiceType, string displayText)
		{
			ChoiceType = choiceType;
			DisplayText = displayText;
			AdditionalDataType = TaskPropertyAdditionalDataTypes.None;
			AdditionalData = null;
		}



		internal TaskPropertyChoice(TaskPropertyChoiceTypes choiceType, string displayText, TaskPropertyAdditionalDataTypes additionalDataType, object additionalData)
		{
			ChoiceType = choiceType;
			DisplayText = displayText;
			AdditionalDataType = additionalDataType;
			AdditionalData = additionalData;
		}

		internal TaskPropertyChoice(TaskPropertyChoice choice)
		{
			ChoiceType = choice.ChoiceType;
			DisplayText = choice.DisplayText;
			AdditionalDataType = choice.AdditionalDataType;
			// AdditionalData is assigned by reference, so an array here is shared between the
			// original and the copy.
			AdditionalData = choice.AdditionalData;
		}


		[DataMember]
		public TaskPropertyChoiceTypes ChoiceType { get; private set; }

		[DataMember]
		public string DisplayText { get; private set; }

		[DataMember]
		public TaskPropertyAdditionalDataTypes AdditionalDataType { get; private set; }

		/// <summary>
		/// Unlike the other members, this one has a public setter, so callers can replace the data
		/// after construction.
		/// </summary>
		[DataMember]
		public object AdditionalData { get; set; }



		internal XElement Serialize(string elementName)
		{
			XElement retVal = new XElement(elementName);
			retVal.Add(new XElement("ChoiceType", ChoiceType.ToString()));
			retVal.Add(new XElement("DisplayText", DisplayText));
			retVal.Add(new XElement("AdditionalDataType", AdditionalDataType.ToString()));
			if (AdditionalData != null)
			{
				XElement item = new XElement("AdditionalData");
				item.SetAttributeValue("Type", AdditionalData.GetType().FullName);
				// Arrays implement IList, so an array takes this branch; AsQueryable().ElementType
				// gives its item type, for example System.Int32 for an int[], which the reader
				// needs in order to rebuild the array.
				if (AdditionalData is IList)
				{
					IList additionalDataArray = (IList)AdditionalData;
					Type elementType = additionalDataArray.AsQueryable().ElementType;
					item.SetAttributeValue("ElementType", elementType.FullName);
					for (int i = 0; i < additionalDataArray.Count; i++)
					{
						XElement element = new XElement("Element", additionalDataArray[i]);
						element.SetAttributeValue("Index", i);
						item.Add(element);
					}
				}
				else
				{
					item.SetValue(AdditionalData);
				}
				retVal.Add(item);
			}
			return retVal;
		}
	}
}
