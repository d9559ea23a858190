/*
 * Two raised to each value gives the size in its name, e.g. 2^10 = 1024.
 */
namespace mset
{
	public enum TexSize
	{
		_16 = 4,
		_32 = 5,
		_64 = 6,
		_128 = 7,
		_256 = 8,
		_512 = 9,
		_1024 = 10
	}
}
