/*
 * Declares five enums naming fixed sets of user profile categories (marital status, education,
 * ethnicity, sexual orientation, gender), with no behavior of their own.
 */
using UnityEngine;
namespace FyberPlugin {
	public enum UserMaritalStatus {
		single, relationship, married, divorced, engaged
	}
	
	public enum UserEducation {		
		other, none, high_school, in_college, some_college, associates, bachelors, masters, doctorate
	}
	
	public enum UserEthnicity {
		asian, black, hispanic, indian, middle_eastern, native_american, pacific_islander, white, other
	}
	
	public enum UserSexualOrientation {
		straight, bisexual, gay, unknown
	}
	
	public enum UserGender {
		/// <summary>
		/// An unassigned UserGender field defaults to male, since male is member zero.
		/// </summary>
		male, female, other
	}
}
