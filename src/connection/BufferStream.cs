/*
 * Joins queued byte-array segments into one FIFO stream. write queues a block that refers to the
 * caller's array by start and end. read and skip move the head block's start forward and dequeue
 * the blocks they use up, while peek copies without moving anything. _size counts unread bytes
 * across all blocks and is adjusted before the loops run.
 */
using System;
using System.Collections;

namespace jalbenex.connection {

  public class BufferStream {
    private class BufferStreamBlock {
      public BufferStreamBlock(byte[] buffer, int index, int end) {
	_buffer= buffer;
	_index= index;
	_end= end;
      }
      public byte [] _buffer;
      public int _index;
      public int _end;
    }

    protected Queue _buffers;
    protected int _size;

    public int size {
      get {
	return (_size);
      }
    }

    /// <summary>
    /// The block keeps its end, index + size, and _index counts up toward it.
    /// </summary>
    public void write(byte[] buf, int index, int size) {
      // Only the array reference is queued, so the caller must not overwrite buf afterwards, which
      // is why TCPSocket clones its shared receive array.
      _buffers.Enqueue(new BufferStreamBlock(buf, index, index + size));
      _size+= size;
    }

    public void write(byte[] buf, int size) {
      write(buf, 0, size);
    }

    public void write(byte[] buf) {
      write(buf, 0, buf.Length);
    }

    public void read(byte[] buf, int index, int size) {
      // Requires size ≤ _size, since with fewer bytes queued, Peek on the emptied queue throws.
      // Example: with blocks of 3 and 5 bytes, reading 4 copies 3 and dequeues, then copies 1 and
      // advances the second block's _index by 1.
      _size-= size;
      for (;;) {
	BufferStreamBlock b= (BufferStreamBlock)_buffers.Peek();
	int s= b._end - b._index;
	if (s > size) {
	  Array.Copy(b._buffer, b._index, buf, index, size);
	  b._index+= size;
	  break;
	} else if (s < size) {
	  Array.Copy(b._buffer, b._index, buf, index, s);
	  index+= s; size-= s;
	  _buffers.Dequeue();
	} else {
	  Array.Copy(b._buffer, b._index, buf, index, s);
	  _buffers.Dequeue();
	  break;
	}
      }
    }

    public byte[] read(int size) {
      byte[] ret= new byte[size];
      read(ret, 0, size);
      return (ret);
    }

    public byte[] peek(int size) {
      byte[] ret= new byte[size];
      int i= 0;
      foreach (BufferStreamBlock b in _buffers) {
	int s= b._end - b._index;
	if (s >= size) {
	  Array.Copy(b._buffer, b._index, ret, i, size);
	  break;
	} else {
	  Array.Copy(b._buffer, b._index, ret, i, s);
	  i+= s; size-= s;
	}
      }
      return (ret);
    }

    public void skip(int size) {
      _size-= size;
      for (;;) {
	BufferStreamBlock b= (BufferStreamBlock)_buffers.Peek();
	int s= b._end - b._index;
	if (s > size) {
	  b._index+= size;
	  break;
	} else if (s < size) {
	  size-= s;
	  _buffers.Dequeue();
	} else {
	  _buffers.Dequeue();
	  break;
	}
      }
    }

    public BufferStream() {
      _buffers= new Queue();
      _size= 0;
    }
  }

}
