// One backpack entry: a kind and its Value (a weapon's rounds, or what food, aid or a cure gives).
public class BackpackObject {
	public Tags type;
	public int Value;
	public BackpackObject(Tags type, int value){
		this.type = type;
		Value = value;
	}
	public BackpackObject(BackpackObject other) : this(other.type, other.Value){}
}
