using System.EnterpriseServices;

namespace SharedPropLib
{
	public class SharedPropComponent : ServicedComponent
	{
		public SharedPropComponent()
		{
		}

		/// <summary>
		/// Returns the stored number and saves it plus one, so callers get 1, then 2, then 3.
		/// </summary>
		public int GetNextOrderNumber() {
			int nextOrderNumber = 0;

			//Just need some temp variables to use as references for the
			//CreateProperty and CreatePropertyGroup methods.
			bool groupExisted;
			bool propertyExisted;

			// These are passed by ref because, if the Orders group already exists, its current
			// lock and release modes are written back here instead.
			PropertyLockMode propertyLockMode = PropertyLockMode.SetGet;
			// With Standard release the group is freed once no client holds a reference to it, so
			// the counter starts again at one after that.
			PropertyReleaseMode propertyReleaseMode = PropertyReleaseMode.Standard;

			//This object is used to create a property group for sharing data
			//between clients.
			SharedPropertyGroupManager sharedPropertyGroupManager = new SharedPropertyGroupManager();

			//Create our shared group...
			SharedPropertyGroup sharedPropertyGroup = 
			sharedPropertyGroupManager.CreatePropertyGroup( 
			"Orders", 
			ref propertyLockMode, 
			ref propertyReleaseMode, 
			out groupExisted );

			//This represents the group that is created above
			//and it stores our property named OrderNumber.
			SharedProperty sharedProperty;

			//Create our shared property.
			sharedProperty = sharedPropertyGroup.CreateProperty(
				"OrderNumber", out propertyExisted );
				
			//Check if our property existed before.
			//If not set our value to one.
			if (propertyExisted == false)
				sharedProperty.Value = 1;

			//Get our next order number.
			nextOrderNumber = (int)sharedProperty.Value;
			//Increment by one for next calling client.
			sharedProperty.Value = (nextOrderNumber + 1);

			//Return our order number to the client.
			return nextOrderNumber;
		}

 

	}
}
