/// <summary>Spin settings an odds service may keep; nothing fills them yet.</summary>
public class SpinSettings {
}
