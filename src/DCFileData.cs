using System;

// A cached file: its body and the write time of the file it was read from or written to.
public class DCFileData {
	public object FileBody;
	internal DateTime stamp;
}
