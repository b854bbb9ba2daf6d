/*
 * Models a decimal calculator with an input register, a carriage accumulator and a counter. add
 * and multiply both run add0, which adds input times m times 10^offset to the carriage and counts
 * m times 10^offset into the counter, negated when counting down. add then clears an unlocked
 * input, while multiply steps the offset by one unless shifting is off. divide splits the carriage
 * into a quotient and a remainder.
 */
using System;

[Serializable]
public class Calculator {
	public static readonly byte RADIX = 10;

	/// <summary>
	/// exp(3) is 1000; p of zero or less gives 1.
	/// </summary>
	public static long exp(int p) {
		long e = 1;
		while(p-- > 0) {
			e *= RADIX;
		}
		return e;
	}

	/// <summary>
	/// digit(4567, 2) is 4567/100 = 45, then 45 % 10 = 5.
	/// </summary>
	public static byte digit(long v, int p) {
		return (byte)(v / exp(p) % RADIX);
	}

	public static long complement0(long v, long m) {
		return  v + (v < 0 ? m : 0);
	}

	public static long complement(long v, int p) {
		return v < 0 ? exp(p) + v : v;
	}

	public bool multShiftReverse { get; set; }

	public Calculator() : this(18) {}
	public Calculator(int w) {
		max = exp(width = w);
	}

	public int getWidth() {
		return width;
	}

	public long getInput() {
		return input;
	}

	public void setInput(long value) {
		input = value;
	}

	public long getCarriage() {
		return complement0(carriage, max);
	}

	public void setCarriage(long value) {
		carriage = value;
	}

	public long getCounter() {
		return counter;
	}

	public long getCounterDisplay() {
		return complement0(counter, 10000000000L);
	}

	public void setCounter(long value) {
		counter = value;
	}

	public int getOffset() {
		return offset;
	}

	public bool isLocked() {
		return mLock;
	}

	public bool countsDown() {
		return countdown;
	}

	public bool multiplyShifts() {
		return !nonShift;
	}

	public void set(int p, byte v) {
		e = exp(p);
		head = input / e;
		d = head % RADIX;
		// Input 4567, p 1, v 7: head is 456 and d is 6, so the result is (456 - 6 + 7)*10 + 7 =
		// 4577.
		input = (head - d + v)*e + input % e;
	}

	public void shift(int o) {
		o += offset;
		if(o < 0) {
			o = 0;
		} else if(o > 8) {
			o = 8;
		}
		offset = o;
	}

	public void setLocked(bool b) {
		mLock = b;
	}

	public void setCountDown(bool b) {
		countdown = b;
	}

	public void shiftMultiply(bool b) {
		nonShift = !b;
	}

	public void clearInput() {
		input = 0;
	}

	public void clearCarriage() {
		carriage = 0;
	}

	public void clearCounter() {
		counter = 0;
	}

	private void add0(int m) {
		f = m*exp(offset);
		carriage += f*input;
		counter += f*(countdown ? -1 : 1);
	}

	public void add(int m) {
		add0(m);
		if(!mLock) {
			clearInput();
		}
	}
	
	public void multiply(int m) {
		add0(m);
		int o = multShiftReverse ? 1 : -1;
		if(!nonShift) {
			shift(o);
		}
	}

	public void divide() {
		while(carriage < 0) {
			carriage += max;
		}
		carriage %= max;
		// A zero input throws. A carriage of -5 with max 1000 becomes 995; an input of 7 then
		// gives counter 142 and carriage 1.
		counter = carriage / input;
		carriage %= input;
		offset = 0;
	}

	private readonly int width;
	private readonly long max;
	private long input;
	private long carriage;
	private long counter;
	private long e;
	private long head;
	private long d;
	private long f;
	private int offset;
	private bool mLock;
	private bool countdown;
	private bool nonShift;
}
