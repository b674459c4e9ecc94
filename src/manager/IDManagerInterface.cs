namespace jalbenex.manager {
	/// <summary>
	/// Class to manage id reusage.
	/// </summary>
	public interface IDManagerInterface {
    
		/// <summary>
		/// Allocates an id.
		/// </summary>
		int allocate_id(object o);

		/// <summary>
		/// Free an id.
		/// </summary>
		void free_id(int id);

		/// <summary>
		/// Gets the object stored at specified id.
		/// </summary>
		object get_object(int id);

		/// <summary>
		/// Stores an object at specified id.
		/// </summary>
		void set_object(int id, object o);

	}

}
